// GameScene: the towers part. The 51 heroes (Tower, TowerSubClass, Animator and a pool of shots
// each) with the tier, pack and exotic links, the maps with their numbered placements, the build,
// info and upgrade menus, and the hero shop (unlock menu, pack draws, summon reveal, hero view).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildTowers()
    {
        TowerManager tm = towerManager;
        UIManager ui = uiManager;

        // Shots per hero (a hit waits for a free one), cells a pack lists (the code stops at 100),
        // and frames in each summoning animation.
        const int ShotPool = 5, NormalCells = 100, TierCells = 25, CollCells = 8, Frames = 10;
        Vector3 parked = new Vector3(0f, 65f, 0f);   // where the code parks a hero off the map

        // Heroes. An id is type (1 melee, 2 range, 3 mage), rarity (1 common to 8 god, 9 exotic)
        // and number: six a rarity, two of each type, in listTowers by rarity, then the exotics.
        Transform towers = new GameObject("Towers").transform;
        Transform shots = new GameObject("Projectiles").transform;
        tm.listTowers = new List<Tower>();
        List<Tower>[] tiers = new List<Tower>[8];
        for (int rarity = 1; rarity <= 9; rarity++)
        {
            if (rarity <= 8) { tiers[rarity - 1] = new List<Tower>(); }
            for (int type = 1; type <= 3; type++)
            {
                for (int n = 1; n <= (rarity == 9 ? 1 : 2); n++)
                {
                    Tower tower = Hero(type * 100 + rarity * 10 + n);
                    tm.listTowers.Add(tower);
                    if (rarity <= 8) { tiers[rarity - 1].Add(tower); }
                }
            }
        }
        tm.commonTowers = tiers[0];
        tm.uncommonTowers = tiers[1];
        tm.rareTowers = tiers[2];
        tm.ultrarareTowers = tiers[3];
        tm.legendaryTowers = tiers[4];
        tm.mythicTowers = tiers[5];
        tm.celestialTowers = tiers[6];
        tm.godTowers = tiers[7];

        // The pack heroes, each of the rarity whose collection its pack checks.
        tm.ranger = ById(241);
        tm.assassin = ById(151);
        tm.necromancer = ById(361);
        tm.warden = ById(171);
        tm.godOfPrecision = ById(281);
        tm.godOfWar = ById(181);
        tm.exoticMelee = ById(191);
        tm.exoticRange = ById(291);
        tm.exoticMage = ById(391);

        // The exotic skills' particles, which follow their hero while the skill runs.
        ui.exoticSkillMelee = ExoticParticles("Exotic Skill Melee", tm.exoticMelee);
        ui.exoticSkillRange = ExoticParticles("Exotic Skill Range", tm.exoticRange);
        ui.exoticSkillMage = ExoticParticles("Exotic Skill Mage", tm.exoticMage);
        tm.towerRangeCircle = Child("Tower Range Circle", towers, false);

        // Maps, the first shown (SceneLoadManager shows the saved one), each with twelve
        // placements numbered from 1 in a grid 4 apart: x -6, -2, 2, 6 by z 4, 0, -4.
        string[] maps = { "Dungeon", "Islands", "Temple", "Undead", "Desert", "Challenge" };
        List<TowerPlacement>[] placements = new List<TowerPlacement>[maps.Length];
        ui.listMaps = new List<GameObject>();
        for (int i = 0; i < maps.Length; i++)
        {
            GameObject map = Child("Map " + maps[i], null, i == 0);
            placements[i] = Placements(map.transform);
            if (i < 5) { ui.listMaps.Add(map); }
            else { ui.mapChallenge = map; }
        }
        tm.listPlacementsDungeon = placements[0];
        tm.listPlacementsIslands = placements[1];
        tm.listPlacementsTemple = placements[2];
        tm.listPlacementsUndead = placements[3];
        tm.listPlacementsDesert = placements[4];
        tm.listPlacementsChallenge = placements[5];
        tm.listTowerPlacements = tm.listPlacementsDungeon;

        // Menus of the selected placement: one build cell per hero, the info and upgrade menus.
        Transform menus = new GameObject("Tower Menus").transform;
        GameObject build = Child("Build Tower Menu", menus, false);
        foreach (Tower tower in tm.listTowers)
        {
            Make<TowerBuildCell>("Build Cell " + Id(tower), build.transform).thisTower = tower;
        }
        tm.buildTowerMenu = build;
        ui.tut4HeroCell = build.transform.GetChild(0);   // the first common, the tutorial's hero
        ui.tut4HeroCellParent = build.transform;

        TowerInfoMenu info = Hidden(Make<TowerInfoMenu>("Info Tower Menu", menus));
        info.starsList = new List<Image>();
        for (int i = 1; i <= 8; i++) { info.starsList.Add(Make<Image>("Star " + i, info.transform)); }
        tm.infoTowerMenu = info.gameObject;

        TowerUpgradeMenu upgrade = Hidden(Make<TowerUpgradeMenu>("Upgrade Tower Menu", menus));
        upgrade.upgradeMenu = Child("Upgrade Panel", upgrade.transform, true);
        tm.upgradeTowerMenu = upgrade.gameObject;
        ui.tut5UpgradePanel = upgrade.upgradeMenu.transform;
        ui.tut5UpgradePanelParent = upgrade.transform;

        // Hero shop: the unlock tab (the panels part puts it in the main menu) opens the pack
        // draws, which list a normal cell per hero drawn and tier and collection cells.
        TowerUnlockMenu shop = Make<TowerUnlockMenu>("Hero Unlock Panel");
        shop.unlockButton1 = Make<Button>("Unlock Button 1", shop.transform);
        ui.heroUnlockPanel = shop.gameObject;
        ui.tut2UnlockCell = shop.unlockButton1.transform;
        ui.tut2UnlockCellParent = shop.transform;

        NewTowersPanel draws = Hidden(Make<NewTowersPanel>("New Towers Panel", menus));
        draws.loadingPanel = Child("Loading Panel", draws.transform, false);
        draws.loadingIcon = Make<Image>("Loading Icon", draws.loadingPanel.transform);
        draws.loadingIconRT = draws.loadingIcon.rectTransform;
        draws.whiteBg = Hidden(Make<Image>("White Bg", draws.transform));
        draws.listSprites1 = Sprites("Pack 1", Frames);
        draws.listSprites2 = Sprites("Pack 2", Frames);
        draws.listSprites3 = Sprites("Pack 3", Frames);
        draws.listSprites4 = Sprites("Pack 4", Frames);
        draws.listSprites5 = Sprites("Pack 5", Frames);
        draws.listSprites6 = Sprites("Pack 6", Frames);
        GameObject summary = Child("Summary Panel", draws.transform, true);
        draws.detailsPanel = (RectTransform)Child("Details Panel", draws.transform, true).transform;
        draws.tableContent = (RectTransform)Child("Table Content", draws.detailsPanel, true).transform;
        draws.listNormalCells = Cells<UnlockedCellNormal>("Normal Cell", NormalCells, draws.tableContent, c => c.rectTransform = (RectTransform)c.transform);
        draws.listTierCells = Cells<UnlockedCellTier>("Tier Cell", TierCells, draws.tableContent, c => c.rectTransform = (RectTransform)c.transform);
        draws.listCollCells = Cells<UnlockedCellCollection>("Collection Cell", CollCells, draws.tableContent, c => c.rectTransform = (RectTransform)c.transform);
        draws.towerUnlockMenuScript = shop;
        shop.newTowersPanel = draws.gameObject;
        shop.newTowersPanelScript = draws;
        tm.newTowersPanel = draws.gameObject;
        ui.tut25NewTowersPanel = draws.gameObject;
        ui.tut25SummaryPanel = summary.transform;
        ui.tut25DetailsPanel = draws.detailsPanel;
        ui.tut25Parent = draws.transform;

        // The single summon reveal.
        TowerLoadingNewPanel reveal = Hidden(Make<TowerLoadingNewPanel>("Tower Loading New Panel", menus));
        reveal.listSprites1 = Sprites("Summon 1", Frames);
        reveal.listSprites2 = Sprites("Summon 2", Frames);
        reveal.listSprites3 = Sprites("Summon 3", Frames);
        reveal.listSprites4 = Sprites("Summon 4", Frames);
        reveal.listSprites5 = Sprites("Summon 5", Frames);
        reveal.listSprites6 = Sprites("Summon 6", Frames);
        tm.newUnlockedLoadingMenu = reveal.gameObject;

        // The view tab: the collections and one view cell per hero.
        ViewHeroesPanel view = Hidden(Make<ViewHeroesPanel>("Hero View Panel"));
        foreach (Tower tower in tm.listTowers)
        {
            Make<TowerViewCell>("View Cell " + Id(tower), view.transform).thisTower = tower;
        }
        ui.heroViewPanel = view.gameObject;

        // Helpers, local so that the other parts may use the same names.

        // A hero parked above the map with its name, kind, Animator and shots. Only the values
        // the code steps from or multiplies by are set: level 1 at 8 base DPS, the first level
        // step of 5 gold and milestone at 25, the first tier at 10 exp, multipliers of 1, and a
        // 60 s spell cooldown.
        Tower Hero(int id)
        {
            Tower tower = Make<Tower>("Tower " + id, towers);
            tower.transform.position = parked;
            tower.level = 1;
            tower.baseDps = 8;
            tower.levelCost = 5;
            tower.nextLevelMilestone = 25;
            tower.nextTierAmt = 10;
            tower.milestonesBonus = 1f;
            TowerSubClass sub = tower.gameObject.AddComponent<TowerSubClass>();
            sub.towerID = id;
            sub.towerName = "Hero " + id;
            sub.activeCooldownTime = 60;
            sub.towerType = id / 100;
            sub.rarity = id / 10 % 10;
            sub.isExoticTower = sub.rarity == 9;
            sub.handicap = 1f;
            sub.projectilePool = Cells<Projectile>("Projectile " + id, ShotPool, shots, null);
            tower.subClass = sub;
            tower.animator = tower.gameObject.AddComponent<Animator>();
            return tower;
        }

        int Id(Tower tower)
        {
            return tower.GetComponent<TowerSubClass>().towerID;
        }

        Tower ById(int id)
        {
            return tm.listTowers.Find(t => Id(t) == id);
        }

        GameObject ExoticParticles(string name, Tower tower)
        {
            ExoticSpellParticles particles = Hidden(Make<ExoticSpellParticles>(name, towers));
            particles.thisTower = tower;
            return particles.gameObject;
        }

        List<TowerPlacement> Placements(Transform map)
        {
            List<TowerPlacement> list = new List<TowerPlacement>();
            for (int i = 0; i < 12; i++)
            {
                TowerPlacement placement = Make<TowerPlacement>("Placement " + (i + 1), map);
                placement.transform.position = new Vector3(-6f + 4f * (i % 4), 0f, 4f - 4f * (i / 4));
                placement.placeNum = i + 1;
                placement.flag = Child("Flag", placement.transform, true);
                placement.circle = Child("Circle", placement.transform, true);
                placement.circleRenderer = placement.circle.AddComponent<MeshRenderer>();
                list.Add(placement);
            }
            return list;
        }

        // Inactive objects under the parent, each set up by set.
        List<T> Cells<T>(string name, int count, Transform parent, System.Action<T> set) where T : Component
        {
            List<T> list = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T cell = Hidden(Make<T>(name + " " + (i + 1), parent));
                if (set != null) { set(cell); }
                list.Add(cell);
            }
            return list;
        }

    }
}
