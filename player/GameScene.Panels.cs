// GameScene: the panels part. The sound, music, purchase, tracking and card managers, the main menu
// with its six tabs, and the popups, each panel script on the object that its manager's field
// points at. What no code reaches beyond SetActive or a text is left for the engine to fill.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildPanels()
    {
        GameManager gm = gameManager;
        UIManager ui = uiManager;

        // Inspector values a new player's game cannot run without: the first wave as a prestige
        // sets it, sound on (the tutorial's mute button turns it off), a daily-play streak of 1
        // (the first collect pays for one day; a missed day resets it to 1) and three missions per
        // tier, with the need values the claim methods give those types.
        gm.onWaveNum = 1;
        gm.baseEnemyHp = 10;
        gm.settingsSounds = true;
        gm.settingsMusic = true;
        gm.dailyPlayConsecDays = 1;
        // The tutorial's purchases: one common hero (10 BPS) and its first level (5 gold); their
        // buttons stay off without them.
        gm.resBps = 10;
        gm.resGold = 5;
        gm.m1Num = 1; gm.m1NeedVal = 750;
        gm.m2Num = 2; gm.m2NeedVal = 300;
        gm.m3Num = 3; gm.m3NeedVal = 300;
        gm.m4Num = 1; gm.m4NeedVal = 3600;
        gm.m5Num = 2; gm.m5NeedVal = 10;
        gm.m6Num = 3; gm.m6NeedVal = 300;
        gm.m7Num = 1; gm.m7NeedVal = 500;
        gm.m8Num = 2; gm.m8NeedVal = 15;
        gm.m9Num = 4; gm.m9NeedVal = 1;

        // Managers. Sounds and music play on sources of their own objects, so muting reaches them.
        SoundManager sound = Make<SoundManager>("Sound Manager");
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        MusicManager music = Make<MusicManager>("Music Manager");
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        AudioClip song = AudioClip.Create("Song 1", 120 * 44100, 2, 44100, false);
        music.listAllSongs = new List<AudioClip> { song };
        music.listSongsNotPlayedYet = new List<AudioClip> { song };
        Make<AppsFlyerManager>("AppsFlyer Manager");
        IapManagerKong iap = Make<IapManagerKong>("IapManagerKong");   // the page's answers find it by this name

        // The tournament cards (cardId 0-21, named after the GameManager levels they raise) and
        // one border per rarity.
        string[] cardNames =
        {
            "All Damage", "Melee Damage", "Range Damage", "Mage Damage", "Crit Chance", "3x Gold", "Offline Gold",
            "Horde Gold", "Boss Gold", "Boss Scrolls", "Boss Gems", "Wave Scrolls", "Mission Gems", "Challenge HP",
            "Challenge Orbs", "Boss Rush Wave", "Rarest Hero", "Tier Exp", "Crit Damage", "Base Gold", "Range",
            "Epic Boss Res"
        };
        CollectionsManager collections = Make<CollectionsManager>("Collections Manager");
        collections.listCards = new List<TournCard>();
        for (int i = 0; i < cardNames.Length; i++)
        {
            TournCard card = Make<TournCard>("Card " + cardNames[i], collections.transform);
            card.cardId = i;
            card.title = cardNames[i];
            card.maxLvl = 10;
            card.bonusAmt = 1f;
            card.multBonusAmt = true;
            card.useDataType = "0";
            card.usePrefix = "+";
            card.useSuffix = "%";
            collections.listCards.Add(card);
        }
        collections.listCardBorders = Sprites("Card Border", 5);

        GameObject canvas = new GameObject("Canvas");

        // HUD: the minigame buttons show from the start (only a challenge map hides them).
        Transform hud = Child("HUD", canvas.transform, true).transform;
        ui.bountyImage = Make<Image>("Bounty Button", hud);
        ui.tournamentImage = Make<Image>("Tournament Button", hud);
        ui.challengeMapImage = Make<Image>("Challenge Map Button", hud);
        ui.epicBossImage = Make<Image>("Epic Boss Button", hud);
        ui.orcHordeImage = Make<Image>("Orc Horde Button", hud);
        ui.bossRushImage = Make<Image>("Boss Rush Button", hud);
        ui.listSkillSprites = Sprites("Skill", 9);   // 0 is the empty slot, 1-8 the skills
        Label(ref ui.skillButton1, "Skill Button 1", hud);
        Label(ref ui.skillButton2, "Skill Button 2", hud);
        Label(ref ui.skillButton3, "Skill Button 3", hud);
        Label(ref ui.skillButton4, "Skill Button 4", hud);
        Label(ref ui.giftButton, "Gift Button", hud);

        // The minigame panels whose play buttons the code turns off, each with its label.
        ui.orcHordePanel = Child("Orc Horde Panel", canvas.transform, false);
        ui.orcHordePlayButtonText = Label(ref ui.orcHordePlayButton, "Orc Horde Play Button", ui.orcHordePanel.transform);
        ui.challengeMapPanel = Child("Challenge Map Panel", canvas.transform, false);
        ui.challengeMapPlayButtonText = Label(ref ui.challengeMapPlayButton, "Challenge Map Play Button", ui.challengeMapPanel.transform);
        ui.bountyPanel = Child("Bounty Panel", canvas.transform, false);
        ui.spawnsBuyText1 = Label(ref ui.spawnsBuyButton, "Spawns Buy Button", ui.bountyPanel.transform);

        // Main menu: header buttons, panels, icons and titles matched by index; 5 is the store.
        ui.mainMenu = Child("Main Menu", canvas.transform, false);
        Transform menu = ui.mainMenu.transform;
        string[] titles = { "Heroes", "Research", "Collections", "Challenges", "Leaderboards", "Store" };
        ui.mainMenuTitles = new List<string>(titles);
        ui.mainMenuIcons = Sprites("Menu Icon", titles.Length);
        ui.mainMenuButtons = new List<GameObject>();
        foreach (string title in titles) { ui.mainMenuButtons.Add(Child(title + " Button", menu, true)); }
        ui.resMainButton = ui.mainMenuButtons[1];

        // Heroes: the hero shop tabs, which the towers part made.
        Transform heroes = Child("Heroes Panel", menu, true).transform;
        ui.heroUnlockPanel.transform.SetParent(heroes);
        ui.heroViewPanel.transform.SetParent(heroes);

        // Research: skills, auras (runestones) and the skill tree.
        Transform research = Child("Research Panel", menu, false).transform;
        ui.researchPanel = Child("Skills Panel", research, true);
        AurasPanel auras = Hidden(Make<AurasPanel>("Auras Panel", research));
        ui.runestonesPanel = auras.gameObject;
        SkillTreePanel tree = Hidden(Make<SkillTreePanel>("Skill Tree Panel", research));
        ui.treePanel = tree.gameObject;

        // Collections: the ten artifact tiles and their upgrades, and the cards.
        Transform coll = Child("Collections Panel", menu, false).transform;
        ArtifactsPanel artifacts = Make<ArtifactsPanel>("Artifacts Panel", coll);
        ui.artifactsPanel = artifacts.gameObject;
        for (int i = 1; i <= 10; i++) { Make<ArtifactCell>("Artifact Cell " + i, artifacts.transform).artNum = i; }
        ui.cardsPanel = Child("Cards Panel", coll, false);

        // Challenges: the fourteen achievements (achNum 0-13) and the missions, seven icons a tier.
        Transform challenges = Child("Challenges Panel", menu, false).transform;
        ui.achievementsPanel = Child("Achievements Panel", challenges, true);
        for (int i = 0; i <= 13; i++) { Make<AchCell>("Ach Cell " + i, ui.achievementsPanel.transform).achNum = i; }
        MissionsPanel missions = Hidden(Make<MissionsPanel>("Missions Panel", challenges));
        missions.easySprites = Sprites("Mission Easy", 7);
        missions.mediumSprites = Sprites("Mission Medium", 7);
        missions.hardSprites = Sprites("Mission Hard", 7);
        ui.missionsPanel = missions.gameObject;

        // Leaderboards: six boards drawn into 34 rows (25 top rows and 9 around the player).
        LeaderboardsPanel boards = Hidden(Make<LeaderboardsPanel>("Leaderboards Panel", menu));
        boards.leaderboardsPanel = Child("Leaderboards Table", boards.transform, false);
        boards.listCells = Cells(boards.leaderboardsPanel.transform, out boards.highlightCellTop25, out boards.highlightCellNearYou);

        IapPanel store = Hidden(Make<IapPanel>("Store Panel", menu));

        ui.mainMenuPanels = new List<GameObject> { heroes.gameObject, research.gameObject, coll.gameObject, challenges.gameObject, boards.gameObject, store.gameObject };

        // Popups.
        DefeatPanel defeat = Hidden(Make<DefeatPanel>("Defeat Panel", canvas.transform));
        defeat.defeatContinueKongText1 = Label(ref defeat.defeatContinueButton, "Continue Button", defeat.transform);
        ui.defeatPanel = defeat.gameObject;
        EpicBossPanel epicBoss = Hidden(Make<EpicBossPanel>("Epic Boss Panel", canvas.transform));
        epicBoss.summonButtonText = Label(ref epicBoss.summonButton, "Summon Button", epicBoss.transform);
        ui.epicBossPanel = epicBoss.gameObject;
        AdIapPanel adIap = Hidden(Make<AdIapPanel>("Iap Ad Panel", canvas.transform));
        ui.iapAdPanel = adIap.gameObject;

        // The artifact reveal: one icon, name and effect per artifact (at level 1, as the upgrade
        // panel words them), and the icons the loading animation steps through.
        string[] artDescs =
        {
            "Increase all hero damage by 2%.", "Increase all melee hero damage by 6%.",
            "Increase all range hero damage by 6%.", "Increase all mage hero damage by 6%.",
            "Reduce all enemy's base HP by 2%.", "Increase all hero crit chance by 1%.",
            "Increase all hero crit damage by 5%.", "Increase chance of enemy dropping 2x gold by 2%.",
            "Increase chance of unlocking rarer heroes by 1%.", "Increase chance for a hero's skill to instantly refresh by 1%."
        };
        ArtifactsLoadingNewPanel reveal = Hidden(Make<ArtifactsLoadingNewPanel>("Artifact Panel", canvas.transform));
        reveal.artSprites = Sprites("Artifact", artDescs.Length);
        reveal.useListSprites = Sprites("Artifact Loading", artDescs.Length);
        reveal.artDescs = new List<string>(artDescs);
        reveal.artNames = new List<string>();
        for (int i = 1; i <= artDescs.Length; i++) { reveal.artNames.Add("Artifact " + i); }
        ui.artifactPanel = reveal.gameObject;

        // Tournament: rankings (34 rows) and rewards tabs; the claim screen sits beside it, since
        // claiming hides the tournament panel, and lists one card cell (a prefab) per card drawn.
        TournamentPanel tourn = Hidden(Make<TournamentPanel>("Tournament Panel", canvas.transform));
        tourn.rankPanel = Child("Rank Panel", tourn.transform, true);
        tourn.rewardsPanel = Child("Rewards Panel", tourn.transform, false);
        tourn.claimButtonText = Label(ref tourn.claimButton, "Claim Button", tourn.transform);
        tourn.rankLeaderboardsPanel = Child("Rank Table", tourn.rankPanel.transform, false);
        tourn.listCells = Cells(tourn.rankLeaderboardsPanel.transform, out tourn.highlightCellTop25, out tourn.highlightCellNearYou);
        TournRewardsPanel claim = Hidden(Make<TournRewardsPanel>("Tourn Rewards Panel", canvas.transform));
        claim.cellsParent = Child("Cells", claim.transform, true).transform;
        NewCardCell cardCell = Make<NewCardCell>("New Card Cell");
        cardCell.rectTransform = (RectTransform)cardCell.transform;
        claim.newCardCell = Engine.MakePrefab(cardCell.gameObject);
        tourn.claimPanel = claim.gameObject;
        tourn.tournRewardsPanel = claim;
        ui.tournPanel = tourn.gameObject;

        iap.iapPanel = store;
        iap.adIapPanel = adIap;
        iap.tournPanel = tourn;
        iap.skillTreePanel = tree;

        // Helpers, local so that the other parts may use the same names.
        // A button whose label is its first child, as UIManager.updateButton colours it.
        Text Label(ref Button button, string name, Transform parent)
        {
            button = Make<Button>(name, parent);
            return Make<Text>("Text", button.transform);
        }

        // The 34 rows of a leaderboard table, with the two highlights that copy a row's position.
        List<LeaderboardsCell> Cells(Transform table, out GameObject top25, out GameObject nearYou)
        {
            List<LeaderboardsCell> cells = new List<LeaderboardsCell>();
            for (int i = 0; i < 34; i++) { cells.Add(Make<LeaderboardsCell>("Cell " + i, table)); }
            top25 = Child("Highlight Top 25", table, false);
            nearYou = Child("Highlight Near You", table, false);
            return cells;
        }
    }
}
