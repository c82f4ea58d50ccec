/*
 * Drives the game through the methods its buttons call and checks the state left on the singleton
 * managers: hero packs and their odds, duplicate tier experience, the eight skills, defeat and
 * continue costs, prestige map changes, the main menu, the tutorial, legal links and the rate
 * prompt, music, sound and tracking calls. Each test starts the game through TestGame and writes
 * public fields on GameManager, TowerManager or UIManager to set up its case. It then calls the UI
 * handlers and advances game time with TestGame.Run or RunUntil. Small helpers hold the shared
 * steps: buying a pack, getting a wave on the path, reading numbered GameManager fields by name
 * and catching console output. Tests that switch Application.platform set it back to WebGLPlayer
 * at their end, because other tests here expect the web build.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Hero shop, skills, defeat, main menu, tutorial, legal and rating, music and sound, tracking.</summary>
public class PlayJobsTests
{
    /// <summary>
    /// Looked up through the UIManager singleton on each access instead of being stored, so no
    /// component reference is kept from one test to the next.
    /// </summary>
    static TowerUnlockMenu shop { get { return UIManager.Instance.heroUnlockPanel.GetComponent<TowerUnlockMenu>(); } }
    /// <summary>
    /// The panel that lists a purchase's results: drawn heroes, tier cells, collection cells and
    /// the summary texts.
    /// </summary>
    static NewTowersPanel draws { get { return shop.newTowersPanelScript; } }

    /// <summary>Opens the main menu on the hero shop and buys with the pack button; waits for the reveal to end.</summary>
    static void buyPack(int buyAmt)
    {
        // The shop lives in the main menu, so the menu is opened first; in the tutorial test this
        // same call also moves the tutorial from step 1 to 2.
        UIManager.Instance.openMainMenu();
        // Picks how many heroes to buy; the tests show amount 1 buys 5 heroes and amount 3 spends
        // all BPS at 10 each (1000 BPS gives 100 draws).
        shop.clickedBuyAmtButton(buyAmt);
        // Fails early if the BPS set up by the caller cannot pay for the chosen amount, rather
        // than timing out in the wait below.
        Assert.True(shop.unlockButton1.enabled);
        shop.clickedButtonUnlock(1);
        // The results panel turns on before its loading overlay turns off, so both are checked; 5
        // seconds of game time is the limit before RunUntil gives up.
        TestGame.RunUntil(() => draws.gameObject.activeSelf && !draws.loadingPanel.activeSelf, 5f);
    }

    [Fact]
    public void HeroShopDrawsFiveHeroesChargesEachAndShowsTheirCells()
    {
        TestGame.StartPlaying();
        GameManager.Instance.resBps = 58;
        GameManager.Instance.resGems = 5;

        UIManager.Instance.openMainMenu();
        // Trading 5 gems here raises BPS from 58 to 65, so the trade takes every gem and adds 7
        // BPS.
        shop.buttonTrade(0);
        Assert.Equal(0, GameManager.Instance.resGems);
        Assert.Equal(65, GameManager.Instance.resBps);

        // Amount 1 costs 50 of the 65 BPS, leaving 15, and the count text and the five active
        // cells both show the 5 heroes drawn.
        buyPack(1);
        Assert.Equal(15, GameManager.Instance.resBps);
        Assert.Equal("5", draws.summaryHeroesBoughtText.text);
        // Only active cells belong to this purchase; the list holds more cells than one pack
        // fills.
        UnlockedCellNormal[] cells = draws.listNormalCells.Where(c => c.gameObject.activeSelf).ToArray();
        Assert.Equal(5, cells.Length);
        Assert.All(cells, c => Assert.True(c.thisTower.isUnlocked && c.thisTower.subClass.rarity <= 3));
        // Fewer than four heroes of the pack's tiers were unlocked, so the first draws are new ones.
        Assert.True(GameManager.Instance.statHeroesUnlocked >= 4);
        Assert.Equal("15", UIManager.Instance.resBpsText.text);

        // Clicking a drawn hero opens the shared info menu bound to that cell's tower.
        cells[0].clickedCell();
        Assert.True(TowerManager.Instance.infoTowerMenu.activeSelf);
        Assert.Same(cells[0].thisTower, TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower);
    }

    [Fact]
    public void HeroViewTabShowsCollectionsAndOpensAnUnlockedHero()
    {
        TestGame.StartPlaying();
        // Collection level 3 for the second rarity; the asserts below show 10% damage per level, 3
        // levels giving "+30% Dmg".
        GameManager.Instance.heroColl2 = 3;
        Tower first = TowerManager.Instance.commonTowers[0];
        first.isUnlocked = true; first.tierLevel = 1;
        TowerManager.Instance.commonTowers[1].isUnlocked = true; TowerManager.Instance.commonTowers[1].tierLevel = 1;

        UIManager.Instance.openMainMenu();
        UIManager.Instance.clickedHeroPanelButton(1);
        ViewHeroesPanel view = UIManager.Instance.heroViewPanel.GetComponent<ViewHeroesPanel>();
        Assert.True(view.gameObject.activeInHierarchy);
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal("Level 3", view.levelText2.text);
        Assert.Equal("+30% Dmg", view.dmgText2.text);
        // Two of the six common heroes were unlocked above, so the text reads 2 / 6 and the slider
        // sits at 2/6 with three decimals of tolerance.
        Assert.Equal("2 / 6 Unlocked", view.progressText1.text);
        Assert.Equal(2f / 6f, view.slider1.value, 3);

        TowerViewCell locked = TestGame.Find<TowerViewCell>(view.gameObject, c => c.thisTower == TowerManager.Instance.commonTowers[2]);
        TowerViewCell unlocked = TestGame.Find<TowerViewCell>(view.gameObject, c => c.thisTower == first);
        Assert.True(locked.lockedPanel.activeSelf);
        Assert.True(unlocked.unlockedPanel.activeSelf);
        // A locked hero's cell must not open the info menu; only the unlocked cell does.
        locked.clickedCell();
        Assert.False(TowerManager.Instance.infoTowerMenu.activeSelf);
        unlocked.clickedCell();
        Assert.Same(first, TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower);
        Assert.True(TowerManager.Instance.infoTowerMenu.activeSelf);
    }

    [Fact]
    public void SummonRevealShowsTheHeroThenOpensItsInfo()
    {
        TestGame.StartPlaying();
        Tower hero = TowerManager.Instance.rareTowers[0];
        // The exp values are set so the reveal's texts can be checked: currTierAmt 5 and
        // nextTierAmt 10 show as "5 / 10 exp".
        hero.isUnlocked = true; hero.tierLevel = 1; hero.currTierAmt = 5; hero.nextTierAmt = 10;
        TowerLoadingNewPanel reveal = TowerManager.Instance.newUnlockedLoadingMenu.GetComponent<TowerLoadingNewPanel>();
        reveal.thisTower = hero;
        // The reveal is set up by hand as a rarity 3 draw of a hero already owned and without a
        // tier gain, then turned on to run its animation.
        reveal.useListNum = 3;
        reveal.alreadyUnlocked = true;
        reveal.gotTier = false;
        reveal.gameObject.SetActive(true);
        // doneImages marks the end of the reveal animation; the rarity 3 frame and the exp texts
        // are only checked after it.
        TestGame.RunUntil(() => reveal.doneImages, 3f);
        Assert.True(reveal.donePanel.activeSelf);
        Assert.True(reveal.towerRarity3.activeSelf);
        Assert.Equal("+5 exp", reveal.expText.text);
        Assert.Equal("5 / 10 exp", reveal.equipNextAmt.text);

        // A second of game time passes before continuing; continuing then closes the reveal and
        // hands its hero to the info menu.
        TestGame.Run(1f);
        reveal.clickedContinue();
        Assert.False(reveal.gameObject.activeSelf);
        Assert.Same(hero, TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower);
    }

    /// <summary>Buys as many of pack 1 as the BPS pay for and returns the rarities drawn.</summary>
    static int[] drawMax()
    {
        // Closes the previous results panel first, so the wait in buyPack sees the panel turn on
        // for this purchase and not the old one.
        UIManager.Instance.clickedExitButton(draws.gameObject);
        buyPack(3);
        // Returns only the rarities of the active cells, one per hero drawn in this purchase.
        return draws.listNormalCells.Where(c => c.gameObject.activeSelf).Select(c => c.thisTower.subClass.rarity).ToArray();
    }

    [Fact]
    public void HeroDrawOddsMatchTheShownOddsUpToTheirBounds()
    {
        TestGame.StartPlaying();
        // Every common, uncommon and rare hero is unlocked first so each draw is a duplicate of an
        // owned hero, not one limited by which heroes are still locked.
        foreach (Tower t in TowerManager.Instance.commonTowers.Concat(TowerManager.Instance.uncommonTowers).Concat(TowerManager.Instance.rareTowers))
        {
            t.isUnlocked = true; t.tierLevel = 1;
        }

        // Base odds: 60% common, 30% uncommon, 10% rare.
        GameManager.Instance.resBps = 1000;
        int[] drawn = drawMax();
        // 1000 BPS at 10 a hero buys exactly 100 draws and leaves nothing.
        Assert.Equal(100, drawn.Length);
        Assert.Equal(0, GameManager.Instance.resBps);
        Assert.Equal(new[] { "(60%)", "(30%)", "(10%)" }, new[] { shop.rare1Class1.text, shop.rare2Class1.text, shop.rare3Class1.text });
        // The ranges are wide bounds around the shown odds (60 of 100 common, 10 of 100 rare) so
        // random draws rarely fail the test.
        Assert.InRange(drawn.Count(r => r == 1), 45, 75);
        Assert.InRange(drawn.Count(r => r == 3), 2, 20);

        // Doubled odds with the artifact bonus on both reach 100: the bottom tier is never drawn.
        GameManager.Instance.iap2xRarerHeroes = true;
        GameManager.Instance.artLvl9 = 10;
        GameManager.Instance.resBps = 1000;
        drawn = drawMax();
        // The shop's odds texts move to 0%, 70% and 30%; drawing no commons at all is the hard
        // check, and the rare count only has a wide range.
        Assert.Equal(new[] { "(0%)", "(70%)", "(30%)" }, new[] { shop.rare1Class1.text, shop.rare2Class1.text, shop.rare3Class1.text });
        Assert.DoesNotContain(1, drawn);
        Assert.InRange(drawn.Count(r => r == 3), 15, 45);

        // Top odds alone at 100: only the top tier.
        GameManager.Instance.iap2xRarerHeroes = false;
        GameManager.Instance.artLvl9 = 0;
        // Setting this card field to 18 alone shows 100% for the top tier, and every one of the
        // 100 draws is then rare.
        GameManager.Instance.cardRarestHero5 = 18;
        GameManager.Instance.resBps = 1000;
        drawn = drawMax();
        Assert.Equal(new[] { "(0%)", "(0%)", "(100%)" }, new[] { shop.rare1Class1.text, shop.rare2Class1.text, shop.rare3Class1.text });
        Assert.All(drawn, r => Assert.Equal(3, r));
    }

    [Fact]
    public void DuplicatesGiveTierExpTierLevelsAndCollections()
    {
        TestGame.StartPlaying();
        foreach (Tower t in TowerManager.Instance.rareTowers) { t.isUnlocked = true; t.tierLevel = 1; }
        GameManager.Instance.cardRarestHero5 = 18;   // every draw of pack 1 is a rare
        GameManager.Instance.auraLvl10 = 1;          // 6 tier exp a duplicate
        GameManager.Instance.resBps = 250;
        // 250 BPS buys 25 rares at 10 each, and each duplicate gives 6 tier exp, for 150 in all
        // across the rare heroes and in the summary text.
        buyPack(2);

        Assert.Equal(0, GameManager.Instance.resBps);
        Assert.Equal(25 * 6, TowerManager.Instance.rareTowers.Sum(t => t.currTierAmt));
        Assert.Equal("150", draws.summaryTierExpText.text);
        // Tier levels gained are counted as the sum of tierLevel above 1; the stat, the summary
        // text and the active tier cells must all match that sum.
        int levels = TowerManager.Instance.rareTowers.Sum(t => t.tierLevel - 1);
        Assert.True(levels > 0);
        Assert.Equal(levels, GameManager.Instance.statHeroTiers);
        Assert.Equal(levels.ToString(), draws.summaryTierLevelsText.text);
        Assert.Equal(levels, draws.listTierCells.Count(c => c.gameObject.activeSelf));
        foreach (Tower t in TowerManager.Instance.rareTowers)
        {
            // One level per threshold, each next threshold 5 x the new level further.
            int next = 10, last = 0;
            // Rebuilds the thresholds from level 1: at level 2 last is 10 and next is 20, at level
            // 3 last is 20 and next is 35, so current exp must lie in [last, next - 1].
            for (int lvl = 2; lvl <= t.tierLevel; lvl++) { last = next; next += 5 * lvl; }
            Assert.Equal(next, t.nextTierAmt);
            Assert.Equal(last, t.lastTierAmt);
            Assert.InRange(t.currTierAmt, last, next - 1);
        }
        // A collection each time the lowest rare reaches a new tier.
        int collections = TowerManager.Instance.rareTowers.Min(t => t.tierLevel) - 1;
        // With the lowest rare at tier 3, for example, two collections are counted and two
        // collection cells are shown.
        Assert.Equal(collections, GameManager.Instance.heroColl3);
        Assert.Equal(collections, draws.listCollCells.Count(c => c.gameObject.activeSelf));
    }

    /// <summary>A wave on the path with its enemies given known hp and no skills or armour, and a hero built.</summary>
    static Enemy[] enemiesOnPath()
    {
        TestGame.StartPlaying();
        // Builds a hero on a placement and returns the enemies TestGame put on the path; the skill
        // tests rely on their hp starting at 1000000.
        TestGame.Build(0, 6);
        return TestGame.EnemiesOnPath();
    }

    [Fact]
    public void SkillButtonsCastTheEquippedSkillOrOpenResearchForAnEmptySlot()
    {
        Enemy[] enemies = enemiesOnPath();
        GameManager.Instance.useSkillNum1 = 1;   // Rain of Fire
        GameManager.Instance.resLvlSkill1 = 1;
        GameManager.Instance.useSkillNum2 = 0;
        // Refreshes the skill bar from the equipped slots: slot 1 shows skill 1's sprite, and the
        // empty slot 2 shows its equip text instead.
        UIManager.Instance.updateSkillPanel();
        Assert.Same(UIManager.Instance.listSkillSprites[1], UIManager.Instance.skillIcon1.sprite);
        Assert.False(UIManager.Instance.skillEquipText1.activeSelf);
        Assert.True(UIManager.Instance.skillEquipText2.activeSelf);
        // The button state is checked after a short run, since it is set during the game's update
        // and not by updateSkillPanel.
        TestGame.Run(0.1f);
        Assert.True(UIManager.Instance.skillButton1.enabled);

        // At level 1 the skill takes 150 hp from each enemy on the path and counts one spell use.
        UIManager.Instance.useSkill(1);
        Assert.All(enemies, e => Assert.Equal(1000000 - 150, e.currHp, 3));
        Assert.Equal(1, GameManager.Instance.statPowerSpellsUsed);
        TestGame.Run(0.1f);
        Assert.False(UIManager.Instance.skillButton1.enabled);
        Assert.True(UIManager.Instance.skillFillYellow1.gameObject.activeSelf);

        // Using an empty slot opens the main menu on its second tab with research showing, and
        // counts no spell use.
        UIManager.Instance.useSkill(2);
        Assert.True(UIManager.Instance.mainMenu.activeSelf);
        Assert.True(UIManager.Instance.mainMenuPanels[1].activeSelf);
        Assert.True(UIManager.Instance.researchPanel.activeSelf);
        Assert.Equal(1, GameManager.Instance.statPowerSpellsUsed);
    }

    /// <summary>
    /// Reaches GameManager fields by name, so the loop below can address resLvlSkill1 to 8 and the
    /// matching skillActive and skillCooldown fields; a misspelt name gives GetField null and
    /// throws.
    /// </summary>
    static void set(string field, object value) { typeof(GameManager).GetField(field).SetValue(GameManager.Instance, value); }
    /// <summary>
    /// The cast to float requires the named field to be a float.
    /// </summary>
    static float get(string field) { return (float)typeof(GameManager).GetField(field).GetValue(GameManager.Instance); }

    [Fact]
    public void EachOfTheEightSkillsTakesEffectThenCoolsDown()
    {
        Enemy[] enemies = enemiesOnPath();
        Tower tower = TowerManager.Instance.listTowers[0];
        GameManager.Instance.auraLvl9 = 45;   // cooldowns cut by 90%
        // Each pass sets skill s to level 2, puts it in slot 3, stores the hero's dps, attack
        // speed and crit before the cast, then compares them after it.
        for (int s = 1; s <= 8; s++)
        {
            set("resLvlSkill" + s, 2);
            GameManager.Instance.useSkillNum3 = s;
            double[] hp = enemies.Select(e => e.currHp).ToArray();
            double dps = tower.getDps(true, false, false);
            float speed = tower.getAttSpeed(true);
            int crit = tower.getCritChance(true);

            UIManager.Instance.useSkill(3);

            // Casting sets the skill's active time and cooldown to the maximums GameManager
            // reports for that skill.
            Assert.Equal(GameManager.Instance.getMaxSkillActiveTime(s), get("skillActive" + s));
            Assert.Equal(GameManager.Instance.getMaxSkillCooldownTime(s), get("skillCooldown" + s), 3);
            for (int i = 0; i < enemies.Length; i++)
            {
                double lost = hp[i] - enemies[i].currHp;
                if (s == 1) { Assert.Equal(4 * 175, lost, 3); }                   // level squared x (150 + 25 a level above 1)
                else if (s == 3) { Assert.Equal(hp[i] * 0.1, lost, 0); }          // 5% of current hp a level
                else if (s == 6) { Assert.Equal(2 * dps, lost, 3); }              // the placed heroes' dps x level
                else { Assert.Equal(0, lost, 3); }
                // Only skills 5 to 8 freeze the enemies; each earlier skill leaves them unfrozen.
                Assert.Equal(s >= 5, enemies[i].isFrozen);
            }
            // Skill 2 raises dps by half, skill 4 scales attack speed by 0.9, skill 8 adds 4 crit
            // chance; the calls with false read the values with the skill in effect.
            if (s == 2) { Assert.Equal(dps * 1.5, tower.getDps(false, false, false), 3); }
            if (s == 4) { Assert.Equal(speed * 0.9f, tower.getAttSpeed(false), 3); }
            if (s == 8) { Assert.Equal(crit + 4, tower.getCritChance(false)); }
        }
        // All eight casts each counted once.
        Assert.Equal(8, GameManager.Instance.statPowerSpellsUsed);

        // Rain of Fire: 2 s active, then 18 s of cooldown, with its button off all the while.
        GameManager.Instance.useSkillNum3 = 1;
        TestGame.Run(0.1f);
        Assert.False(UIManager.Instance.skillButton3.enabled);
        TestGame.Run(2f);
        Assert.True(UIManager.Instance.skillFillGrey3.gameObject.activeSelf);
        // Engine.time is read after the active time, so the range measures cooldown only, with
        // slack for the 0.1 s steps.
        float t = Engine.time;
        TestGame.RunUntil(() => UIManager.Instance.skillButton3.enabled, 20f);
        Assert.InRange(Engine.time - t, 17f, 18.1f);
    }

    /// <summary>
    /// Resolved through UIManager on each access, like shop above.
    /// </summary>
    static DefeatPanel defeat { get { return UIManager.Instance.defeatPanel.GetComponent<DefeatPanel>(); } }

    [Fact]
    public void DefeatOnTheWebContinuesForGemsHalfTheWavesBack()
    {
        TestGame.StartPlaying();
        GameManager.Instance.onWaveNum = 40;
        GameManager.Instance.statHighestWave = 40;
        GameManager.Instance.statPrestiges = 1;
        GameManager.Instance.resGems = 10;
        // No hero is built, so the wave reaches its end and the defeat panel opens within the 60
        // seconds allowed.
        EnemyManager.Instance.spawnNewWave();
        TestGame.RunUntil(() => UIManager.Instance.defeatPanel.activeSelf, 60f);
        // Continuing from wave 40 goes back half the waves, to wave 20, for 8 gems.
        Assert.Equal("Wave 20", defeat.defeatContinueWaveText.text);
        Assert.Equal("8)", defeat.defeatContinueKongText2.text);
        Assert.True(defeat.defeatContinueButton.enabled);

        // On the web build the continue is paid in gems: 10 - 8 leaves 2, and the panel closes at
        // once.
        UIManager.Instance.clickedTimeWarpButton();
        Assert.Equal(2, GameManager.Instance.resGems);
        Assert.Equal("2", UIManager.Instance.resGemsText.text);
        Assert.False(UIManager.Instance.defeatPanel.activeSelf);
        // The wave change is awaited because it happens during play; by then the old enemies are
        // cleared and enemy hp is recalculated for wave 20.
        TestGame.RunUntil(() => GameManager.Instance.onWaveNum == 20, 6f);
        Assert.Empty(EnemyManager.Instance.listCurrEnemies);
        Assert.Equal(GameManager.Instance.calcNewEnemyHp(10, 1, 20), GameManager.Instance.baseEnemyHp);
        Assert.Equal("Wave 20", UIManager.Instance.waveNumText.text);
        Assert.False(UIManager.Instance.prestigeWhiteBg.gameObject.activeSelf);
    }

    [Fact]
    public void ContinueCostsFourGemsPerTenWavesSentBackAtLeastFour()
    {
        TestGame.StartPlaying();
        // Pairs of wave and cost: wave 10 costs 4, 40 costs 8 and 95 costs 16.
        foreach (int[] c in new[] { new[] { 10, 4 }, new[] { 40, 8 }, new[] { 95, 16 } })
        {
            int wave = c[0], cost = c[1];
            GameManager.Instance.onWaveNum = wave;
            // One gem short must leave the button off; the panel is closed and reopened after each
            // gem change so it recomputes its state on opening.
            GameManager.Instance.resGems = cost - 1;
            UIManager.Instance.defeatPanel.SetActive(true);
            Assert.Equal(cost + ")", defeat.defeatContinueKongText2.text);
            Assert.False(defeat.defeatContinueButton.enabled);
            UIManager.Instance.defeatPanel.SetActive(false);
            GameManager.Instance.resGems = cost;
            UIManager.Instance.defeatPanel.SetActive(true);
            Assert.True(defeat.defeatContinueButton.enabled);

            UIManager.Instance.clickedTimeWarpButton();
            Assert.Equal(0, GameManager.Instance.resGems);
            // Integer halving: wave 95 waits for wave 95 - 47 = 48.
            TestGame.RunUntil(() => GameManager.Instance.onWaveNum == wave - wave / 2, 6f);
        }
    }

    [Fact]
    public void DefeatPanelCountsDownThenRestartsOnTheNextMapKeepingHeroes()
    {
        TestGame.StartPlaying();
        Tower tower = TestGame.Build(0, 6);
        GameManager.Instance.onWaveNum = 30;
        GameManager.Instance.statPrestiges = 1;
        UIManager.Instance.defeatPanel.SetActive(true);
        // Two seconds after opening, the countdown text shows 45 seconds.
        TestGame.Run(2f);
        Assert.Contains("45 seconds", defeat.restartTimeText.text);
        Assert.True(defeat.restartInactivePanel.activeSelf);

        // Clicking the inactive restart panel turns auto restart on, and the countdown keeps
        // going: after another 1.1 s the text shows 44 seconds.
        defeat.clickedRestartPanel();
        Assert.True(GameManager.Instance.settingsAutoRestart);
        TestGame.Run(1.1f);
        Assert.Contains("44 seconds", defeat.restartTimeText.text);
        // The countdown runs out within the 52 s allowed and prestiges once, moving from map 0 to
        // map 1 at wave 1 with enemy hp back to 10.
        TestGame.RunUntil(() => GameManager.Instance.statPrestiges == 2, 52f);
        Assert.Equal(1, GameManager.Instance.onWaveNum);
        Assert.Equal(10, GameManager.Instance.baseEnemyHp);
        Assert.Equal(1, GameManager.Instance.onMapNum);
        Assert.True(UIManager.Instance.listMaps[1].activeSelf);
        Assert.False(UIManager.Instance.listMaps[0].activeSelf);
        // Map 1 uses the island placements, and the built hero moves to the island placement with
        // the same index, leaving the dungeon one empty.
        Assert.Same(TowerManager.Instance.listPlacementsIslands, TowerManager.Instance.listTowerPlacements);
        Assert.Same(tower, TowerManager.Instance.listPlacementsIslands[5].thisTower);
        Assert.Null(TowerManager.Instance.listPlacementsDungeon[5].thisTower);
        Assert.Equal(TowerManager.Instance.listPlacementsIslands[5].transform.position, tower.transform.position);
        Assert.False(UIManager.Instance.defeatPanel.activeSelf);
    }

    [Fact]
    public void PrestigeWithoutHeroesStepsThroughTheMapsAndWrapsToTheFirst()
    {
        TestGame.StartPlaying();
        Tower tower = TestGame.Build(0, 6);
        GameManager.Instance.statHighestWave = 100;
        GameManager.Instance.statPrestiges = 1;
        // Restarting with false takes the heroes off; each pass moves one map on, and the fifth
        // goes back to map 0.
        for (int i = 1; i <= 5; i++)
        {
            UIManager.Instance.defeatPanel.SetActive(true);
            UIManager.Instance.buttonDefeatRestart(false);
            TestGame.RunUntil(() => GameManager.Instance.statPrestiges == i + 1, 6f);
            // Exactly one map object is active, at the same index as onMapNum.
            Assert.Equal(i % 5, GameManager.Instance.onMapNum);
            Assert.Equal(i % 5, UIManager.Instance.listMaps.FindIndex(m => m.activeSelf));
            Assert.Equal(1, UIManager.Instance.listMaps.Count(m => m.activeSelf));
            Assert.Equal(0, tower.onPlaceNum);
            Assert.Equal(0, TowerManager.Instance.numActiveTowers);
        }
        Assert.Same(TowerManager.Instance.listPlacementsDungeon, TowerManager.Instance.listTowerPlacements);
        // Back on the dungeon map, the camera is at this position and no dungeon placement holds a
        // hero.
        Assert.Equal(new Vector3(0f, 20f, 3f), UIManager.Instance.mainCamera.transform.position);
        Assert.All(TowerManager.Instance.listPlacementsDungeon, p => Assert.Null(p.thisTower));
        // The web build never asks for a rating.
        Assert.False(UIManager.Instance.ratePanel.activeSelf);
    }

    /// <summary>Runs the action with the console output caught, and returns it.</summary>
    static string output(Action action)
    {
        // Console.Out is swapped for a StringWriter and put back in finally, so an exception from
        // the action does not leave output redirected for later tests.
        TextWriter console = Console.Out;
        StringWriter caught = new StringWriter();
        Console.SetOut(caught);
        try { action(); }
        finally { Console.SetOut(console); }
        return caught.ToString();
    }

    [Fact]
    public void DefeatOnMobileContinuesAfterAnAdAndAPrestigeAsksForARating()
    {
        TestGame.StartPlaying();
        // On Android the continue is paid by watching an ad instead of gems, so the 10 gems stay
        // untouched.
        Application.platform = RuntimePlatform.Android;
        GameManager.Instance.onWaveNum = 40;
        GameManager.Instance.statHighestWave = 100;
        GameManager.Instance.resGems = 10;
        AppsFlyer.Calls.Clear();
        UIManager.Instance.defeatPanel.SetActive(true);
        UIManager.Instance.clickedTimeWarpButton();
        Assert.True(UIManager.Instance.isWatchingAd);
        // isWatchingAd is true while the ad runs; when it ends the wave goes back to 20 and an
        // ad-watched event is tracked.
        TestGame.RunUntil(() => GameManager.Instance.onWaveNum == 20, 7f);
        Assert.Equal(10, GameManager.Instance.resGems);
        Assert.Contains("trackRichEvent(ad_watched, {ad_provider=UnityAds})", AppsFlyer.Calls);
        Assert.False(UIManager.Instance.isWatchingAd);

        // Restarting with true keeps the heroes; with statHighestWave at 100 this mobile prestige
        // opens the rate prompt and marks that it was asked.
        UIManager.Instance.buttonDefeatRestart(true);
        TestGame.RunUntil(() => UIManager.Instance.ratePanel.activeSelf, 6f);
        Assert.True(GameManager.Instance.hasAskedToRate);
        // Rating opens the store page through OpenURL, which is caught from console output.
        string printed = output(() => UIManager.Instance.clickedRateButton(true));
        Assert.True(GameManager.Instance.hasRatedGame);
        Assert.False(UIManager.Instance.ratePanel.activeSelf);
        Assert.Contains("OpenURL: market://details?id=", printed);
        // Restores the web platform the other tests expect.
        Application.platform = RuntimePlatform.WebGLPlayer;
    }

    [Fact]
    public void NewPlayerDefeatRestartsTheSameWave()
    {
        TestGame.StartPlaying();
        // A new player gets a separate defeat panel; without a hero the first wave ends in defeat.
        EnemyManager.Instance.spawnNewWave();
        TestGame.RunUntil(() => UIManager.Instance.defeatNewPlayerPanel.activeSelf, 60f);
        Assert.Equal("1", UIManager.Instance.defeatNewPlayerWaveText.text);

        // Restarting clears the wave and keeps the wave number at 1; after a short run the panel
        // stays closed.
        UIManager.Instance.clickedRestartWaveNewPlayer();
        Assert.False(UIManager.Instance.defeatNewPlayerPanel.activeSelf);
        Assert.Empty(EnemyManager.Instance.listCurrEnemies);
        Assert.Equal(1, GameManager.Instance.onWaveNum);
        TestGame.Run(0.1f);
        Assert.False(UIManager.Instance.defeatNewPlayerPanel.activeSelf);
        TestGame.Build(0, 6);
        // Once a hero is built, enemies of wave 1 spawn again.
        TestGame.RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count > 0, 5f);
        Assert.Equal(1, GameManager.Instance.onWaveNum);
    }

    [Fact]
    public void MainMenuHeaderAndTabButtonsShowTheirPanels()
    {
        TestGame.StartPlaying();
        UIManager ui = UIManager.Instance;
        // Opening the main menu pauses the game; the flag is checked after a short run.
        ui.openMainMenu();
        TestGame.Run(0.1f);
        Assert.True(ui.gameIsPaused);
        for (int i = 0; i < ui.mainMenuButtons.Count; i++)
        {
            ui.clickedMenuHeaderButton(ui.mainMenuButtons[i]);
            // Each header button shows only the panel at its own index, with the matching title
            // text and icon.
            for (int j = 0; j < ui.mainMenuPanels.Count; j++) { Assert.Equal(i == j, ui.mainMenuPanels[j].activeSelf); }
            Assert.Equal(ui.mainMenuTitles[i], ui.mainMenuTitle.text);
            Assert.Same(ui.mainMenuIcons[i], ui.mainMenuIcon.sprite);
            TestGame.Run(0.1f);
        }

        // The sub-tab buttons of research, collections, challenges and settings each switch to one
        // panel and hide its siblings.
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[1]);
        ui.clickedResearchPanelButton(1);
        Assert.True(ui.runestonesPanel.activeInHierarchy);
        Assert.False(ui.researchPanel.activeSelf || ui.treePanel.activeSelf);
        ui.clickedResearchPanelButton(2);
        Assert.True(ui.treePanel.activeInHierarchy);
        Assert.False(ui.researchPanel.activeSelf || ui.runestonesPanel.activeSelf);
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[2]);
        ui.clickedCollectionsPanelButton(1);
        Assert.True(ui.cardsPanel.activeInHierarchy);
        Assert.False(ui.artifactsPanel.activeSelf);
        ui.clickedMenuHeaderButton(ui.mainMenuButtons[3]);
        ui.clickedChallengesPanelButton(1);
        Assert.True(ui.missionsPanel.activeInHierarchy);
        Assert.False(ui.achievementsPanel.activeSelf);
        ui.clickedSettingsPanelButton(1);
        Assert.True(ui.faqPanel.activeSelf);
        Assert.False(ui.settingsPanel.activeSelf || ui.changeLogPanel.activeSelf);
        ui.clickedSettingsPanelButton(2);
        Assert.True(ui.changeLogPanel.activeSelf);
        TestGame.Run(0.1f);

        // Closing the menu unpauses after a run; reopening returns to panel 3, the last header tab
        // shown.
        ui.clickedExitButton(ui.mainMenu);
        Assert.False(ui.mainMenu.activeSelf);
        TestGame.Run(0.1f);
        Assert.False(ui.gameIsPaused);
        ui.clickedOpenButton(ui.mainMenu);
        Assert.True(ui.mainMenu.activeSelf);
        Assert.True(ui.mainMenuPanels[3].activeSelf);
    }

    [Fact]
    public void TutorialLeadsANewPlayerFromTheMenuToTheFirstSave()
    {
        // StartInGame, unlike StartPlaying, leaves the tutorial at its first panel.
        TestGame.StartInGame();
        UIManager ui = UIManager.Instance;
        DataManager data = DataManager.Instance;
        Assert.True(ui.tut1Panel.activeSelf);
        // The mute button is a toggle: the first press turns music and sounds off, disables both
        // audio sources and shows the off sprite; the second turns them back on.
        ui.tutMuteButton();
        Assert.False(GameManager.Instance.settingsMusic || GameManager.Instance.settingsSounds);
        Assert.False(MusicManager.Instance.audioSource.enabled || SoundManager.Instance.audioSource.enabled);
        Assert.Same(ui.soundOffSprite, ui.soundImage.sprite);
        ui.tutMuteButton();
        Assert.True(GameManager.Instance.settingsMusic && SoundManager.Instance.audioSource.enabled);

        // 1 -> 2: open the menu; 2 -> 3: buy the first hero, look at it and close its info.
        ui.openMainMenu();
        Assert.Equal(2, data.onTutNum);
        Assert.True(ui.tut2Panel.activeSelf);
        // Amount 0 buys one hero; the first draw is the first common hero, and clicking it hides
        // the step 2.5 panel.
        buyPack(0);
        Assert.False(ui.tut2Panel.activeSelf);
        Assert.True(ui.tut25Panel.activeSelf);
        UnlockedCellNormal cell = draws.listNormalCells[0];
        Assert.Same(TowerManager.Instance.commonTowers[0], cell.thisTower);
        cell.clickedCell();
        Assert.False(ui.tut25Panel.activeSelf);
        // Closing the hero's info moves to step 3 and closes the menu; during step 3 the menu
        // cannot be opened again.
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().clickExitButton();
        Assert.Equal(3, data.onTutNum);
        Assert.False(ui.mainMenu.activeSelf);
        Assert.True(ui.tut3Panel.activeSelf);
        ui.openMainMenu();
        Assert.False(ui.mainMenu.activeSelf);

        // 3 -> 4: only the second placement; 4 -> 5: build the hero there; 5 -> 6: level it up.
        Engine.Click(TowerManager.Instance.listPlacementsDungeon[0].gameObject);
        Assert.Equal(3, data.onTutNum);
        Engine.Click(TowerManager.Instance.listPlacementsDungeon[1].gameObject);
        Assert.Equal(4, data.onTutNum);
        Assert.True(ui.tut4Panel.activeSelf);
        TowerBuildCell heroCell = ui.tut4HeroCell.GetComponent<TowerBuildCell>();   // lifted above the tutorial's background
        Assert.Same(cell.thisTower, heroCell.thisTower);
        // Building the bought hero moves to step 5, and upgrading it to level 2 moves to step 6.
        heroCell.clickedBuild();
        Assert.Equal(5, data.onTutNum);
        Assert.True(ui.tut5Panel.activeSelf);
        TowerUpgradeMenu upgrade = TowerManager.Instance.upgradeTowerMenu.GetComponent<TowerUpgradeMenu>();
        Assert.True(upgrade.upgradeButton.enabled);
        upgrade.buttonUpgrade();
        Assert.Equal(6, data.onTutNum);
        Assert.Equal(2, cell.thisTower.level);

        // 6 -> 10: the continue button; 10 ends it and saves for the first time.
        TestGame.Run(1f);
        // No user data has been saved before the tutorial ends.
        Assert.Null(TestGame.Store()["Accounts"][0]["UserData"]["UserData"]);
        for (int step = 7; step <= 9; step++)
        {
            ui.tutContinueButton();
            Assert.Equal(step, data.onTutNum);
        }
        Assert.True(ui.tut9Panel.activeSelf);
        // The continue at step 9 ends the tutorial: onTutNum becomes 99, the tutorial background
        // closes, and the data is saved within a second.
        ui.tutContinueButton();
        Assert.Equal(99, data.onTutNum);
        Assert.False(ui.tutBg.activeSelf || ui.tut9Panel.activeSelf);
        Assert.True(ui.bossRushImage.gameObject.activeSelf);
        TestGame.Run(1f);
        Assert.NotNull((string)TestGame.Store()["Accounts"][0]["UserData"]["UserData"]["Value"]);
        // After the tutorial the first wave spawns.
        TestGame.RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count > 0, 5f);
    }

    [Fact]
    public void LegalLinksOpenTheirPagesAndTheRatePromptRemembersTheAnswer()
    {
        TestGame.StartPlaying();
        UIManager ui = UIManager.Instance;
        // A fresh game shows the EULA; after accepting it and restarting, the panel stays closed,
        // so the acceptance is saved.
        Assert.True(ui.eulaPanel.activeSelf);
        ui.clickedAcceptEULA();
        Assert.True(GameManager.Instance.hasAcceptedEULA);
        Assert.False(ui.eulaPanel.activeSelf);
        // Quitting and a second of game time come before the restart so the restart loads what was
        // saved.
        Engine.Quit();
        TestGame.Run(1f);
        TestGame.RestartInGame();
        ui = UIManager.Instance;
        Assert.False(ui.eulaPanel.activeSelf);
        // Each legal button opens its page through OpenURL, checked in the caught console output.
        Assert.Contains("OpenURL: https://www.gamestudio.example/eula", output(ui.clickedViewTermsOfUse));
        Assert.Contains("OpenURL: https://www.gamestudio.example/privacy-policy", output(ui.clickedViewPrivacyPolicy));

        ui.ratePanel.SetActive(true);
        // Declining closes the prompt without marking the game rated.
        ui.clickedRateButton(false);
        Assert.False(ui.ratePanel.activeSelf);
        Assert.False(GameManager.Instance.hasRatedGame);
        ui.ratePanel.SetActive(true);
        // On iOS rating opens the App Store through an itms-apps link, then the platform is set
        // back to web.
        Assert.DoesNotContain("OpenURL", output(() => ui.clickedRateButton(true)));   // the web build has no store page
        Assert.True(GameManager.Instance.hasRatedGame);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("OpenURL: itms-apps://", output(() => ui.clickedRateButton(true)));
        Application.platform = RuntimePlatform.WebGLPlayer;
    }

    [Fact]
    public void MusicPlaysThroughThePlaylistAndSoundsFollowTheSetting()
    {
        TestGame.StartPlaying();
        MusicManager music = MusicManager.Instance;
        // Three stereo clips of 2 * 44100 samples at 44100 Hz, each 2 seconds long.
        AudioClip[] songs = Enumerable.Range(1, 3).Select(i => AudioClip.Create("Song " + i, 2 * 44100, 2, 44100, false)).ToArray();
        music.listAllSongs = songs.ToList();
        music.listSongsNotPlayedYet = songs.ToList();
        music.audioSource.played.Clear();
        music.playMusic();
        TestGame.Run(6.5f);
        // Over 6.5 seconds the three 2-second songs play once each and a fourth starts, so the
        // playlist starts over after all three have played.
        Assert.Equal(4, music.audioSource.played.Count);
        // Compared sorted by name, since the test does not fix the order the playlist picks its
        // songs.
        Assert.Equal(songs.OrderBy(c => c.name), music.audioSource.played.Take(3).OrderBy(c => c.name));
        GameManager.Instance.settingsMusic = false;
        // With music off, playMusic starts nothing, and the source is silent after 3 seconds.
        music.playMusic();
        TestGame.Run(3f);
        Assert.Equal(4, music.audioSource.played.Count);
        Assert.False(music.audioSource.isPlaying);

        SoundManager sound = SoundManager.Instance;
        // Finds the public parameterless methods whose names start with "play"; the count of 28
        // fails if one is added or removed.
        var plays = typeof(SoundManager).GetMethods().Where(m => m.Name.StartsWith("play") && m.GetParameters().Length == 0).ToArray();
        Assert.Equal(28, plays.Length);
        GameManager.Instance.settingsSounds = false;
        sound.audioSource.played.Clear();
        // With sounds off no method plays a clip; with sounds on each of the 28 plays a different
        // clip once.
        foreach (var play in plays) { play.Invoke(sound, null); }
        Assert.Empty(sound.audioSource.played);
        GameManager.Instance.settingsSounds = true;
        foreach (var play in plays) { play.Invoke(sound, null); }
        Assert.Equal(28, sound.audioSource.played.Distinct().Count());
        Assert.Equal(28, sound.audioSource.played.Count);
    }

    [Fact]
    public void TrackingStartsWithTheGameAndCountsWatchedAds()
    {
        // Calls are cleared before start so only the tracking calls made while starting are
        // listed, in their order.
        AppsFlyer.Calls.Clear();
        TestGame.StartPlaying();
        Assert.Equal(new[] { "setAppsFlyerKey(YOUR_APPSFLYER_DEV_KEY)", "setAppID(YOUR_APP_ID)", "init(YOUR_APPSFLYER_DEV_KEY, AppsFlyerTrackerCallbacks)" }, AppsFlyer.Calls);

        UIManager.Instance.clickedWatchAdButton();
        TestGame.Run(0.1f);
        // Watching an ad records the ad-watched event as the last tracking call and adds one to
        // adsWatched.
        Assert.Equal("trackRichEvent(ad_watched, {ad_provider=UnityAds})", AppsFlyer.Calls.Last());
        Assert.Equal(1, GameManager.Instance.adsWatched);
    }
}
