/*
 * Drives the game's screen-space UI and the run-level changes tied to it, as a scene singleton
 * reached through Instance. Button handlers fill panels from GameManager state and pay out
 * rewards. The defeat, prestige and challenge-map handlers start a four-second white fade and
 * raise a flag. Update then counts five seconds on that flag and calls doContinue, doPrestige,
 * doChallengeMap or reallyEndChallengeMap, which clear enemies, swap maps and tower placements and
 * save through DataManager. Update also rebuilds gameIsPaused every frame from open panels and
 * transition flags, and runs the video-ad and boost timers once the tutorial is done. Numbers for
 * display pass through convertNumberFormat, which needs a plain digit string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

/// <summary>
/// Most public fields are scene references assigned in the inspector; the handlers below use them
/// directly, so each one they touch has to be assigned.
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the live component, so the last UIManager to wake is the one every caller
    /// reaches. Other code here also goes through it, as in clickedBountySpawn and
    /// clickedPlayOrcHordeButton.
    /// </summary>
    public static UIManager Instance = null;


    [Header("Video Ads")]
    public float videoAdTimer = 120;
    /// <summary>
    /// Passed to Advertisement.Initialize in Start, only when the ads SDK is not already
    /// initialized.
    /// </summary>
    private string gameId = "YOUR_UNITY_ADS_GAME_ID";

    [Header("Analytics")]
    public GameObject eulaPanel;
    public GameObject ratePanel;

    [Header("General")]
    public bool gameIsPaused = false;
    public GameObject loadingScreen;
    public GameObject forceUpdatePanel;

    public GameObject hardModePanel;
    public GameObject chalModePanel;

    [Header("Leaderboards")]
    public float updateLeaderboardTimer = 60;
    public float updateTournLeaderboardTimer = 30;

    [Header("Maps")]
    public List<GameObject> listMaps;
    /// <summary>
    /// Shown in place of listMaps[onMapNum] from doChallengeMap until reallyEndChallengeMap.
    /// </summary>
    public GameObject mapChallenge;

    [Header("Prestige")]
    public Image prestigeWhiteBg;
    /// <summary>
    /// Set by buttonDefeatRestart. Update adds frame time to prestigeTimer and calls doPrestige at
    /// 5 seconds, one second after the 4-second fade to white has finished.
    /// </summary>
    bool isPrestiging = false;
    float prestigeTimer = 0f;

    /// <summary>
    /// Same pattern for the continue path: buttonDefeatContinue raises it, and Update calls
    /// doContinue once continueTimer reaches 5 seconds.
    /// </summary>
    bool isContinuing = false;
    float continueTimer = 0f;

    /// <summary>
    /// Moved to a fixed position for each map whenever doPrestige or reallyEndChallengeMap switches
    /// maps.
    /// </summary>
    public GameObject mainCamera;
    /// <summary>
    /// Chosen when the restart button is pressed and read only when doPrestige runs five seconds
    /// later.
    /// </summary>
    bool keepTowers = false;

    /// <summary>
    /// True from clickedPlayChallengeMap until doChallengeMap runs. While it is set,
    /// updateWavePanel already shows challenge kills instead of the wave number.
    /// </summary>
    public bool isLoadingChallengeMap = false;
    float loadChallengeMapTimer = 0f;

    /// <summary>
    /// isPlayingChallengeMap spans doChallengeMap to endChallengeMap. challengeMapReadyToSpawn is
    /// raised by the start button and lowered again when the run ends.
    /// </summary>
    public bool isPlayingChallengeMap = false;
    public bool challengeMapReadyToSpawn = false;

    /// <summary>
    /// Raised by clickedContinueChallengeMap; Update calls reallyEndChallengeMap once
    /// endChallengeMapTimer reaches 5 seconds.
    /// </summary>
    public bool isEndingChallengeMap = false;
    float endChallengeMapTimer = 0f;

    // Greens
    public static Color colorGreenDark = new Color32(80, 115, 0, 255);
    /// <summary>
    /// Faded variants keep the same RGB with alpha 125 of 255, a little under half opacity.
    /// </summary>
    public static Color colorGreenDarkFaded = new Color32(80, 115, 0, 125);
    public static Color colorGreen = new Color32(0, 255, 0, 255);
    public static Color colorYellow = new Color32(255, 255, 0, 255);

    // Greys
    public static Color colorGreyLight = new Color32(200, 200, 200, 255);
    public static Color colorGreyDark = new Color32(175, 175, 175, 255);
    public static Color colorCyan = new Color32(0, 255, 255, 255);
    public static Color colorPuke = new Color32(125, 255, 175, 255);
    public static Color colorWhite = new Color32(255, 255, 255, 255);
    public static Color colorWhiteFaded = new Color32(255, 255, 255, 125);
    public static Color colorGreyFaded = new Color32(200, 200, 200, 125);
    public static Color colorGreyDarkFaded = new Color32(175, 175, 175, 125);
    public static Color colorGreyVeryDark = new Color32(100, 100, 100, 255);
    public static Color colorGreyVeryDarkFaded = new Color32(100, 100, 100, 125);
    public static Color colorBlack = new Color32(0, 0, 0, 255);
    public static Color colorBlackFaded = new Color32(0, 0, 0, 125);

    // Artifact Rarity Colors
    public static Color colorCommon = new Color32(255, 255, 255, 255);
    /// <summary>
    /// colorCommon has the same value as colorWhite, and colorMythic the same as colorYellow.
    /// </summary>
    public static Color colorUncommon = new Color32(75, 185, 75, 255);
    public static Color colorRare = new Color32(160, 225, 255, 255);
    public static Color colorUltra = new Color32(75, 195, 255, 255);
    public static Color colorLegendary = new Color32(75, 125, 200, 255);
    public static Color colorMythic = new Color32(255, 255, 0, 255);
    public static Color colorCelestial = new Color32(255, 0, 0, 255);
    public static Color colorExotic = new Color32(175, 100, 50, 255);

    [Header("Player Panel")]
    public Text waveNumText;
    public Text waveHpText;

    [Header("Resource Panel")]
    public Text resGoldText;
    public Text resGemsText;
    public Text resBpsText;

    [Header("Offline Gold")]
    public GameObject offGoldNoIap;
    public Text offGoldNoIapTimeText;
    public Text offGoldNoIapGoldText;
    public Text offGoldNoIapDescText;
    public GameObject offGoldNoIapKongButton;
    public GameObject offGoldYesIap;
    public Text offGoldYesIapTimeText;
    public Text offGoldYesIapGoldText;

    /// <summary>
    /// Filled by doOfflineGold and paid by clickedOfflineCollectButton. The gold figure already has
    /// the 240-minute cap applied when the offline perk is missing.
    /// </summary>
    public int saveOfflineTimeAmt = 0;
    public int saveOfflineGoldAmt = 0;

    /// <summary>
    /// While true, Update keeps the game paused. It is set before an ad is shown and cleared by the
    /// result callback or the defeat and restart handlers.
    /// </summary>
    public bool isWatchingAd = false;
    public GameObject videoAdButton;
    public GameObject videoAdPanel;
    public GameObject videoAdExitButton;
    public Text videoAdDesc;
    public Image videoAdIcon1;
    public Image videoAdIcon2;
    public Image videoAdIcon3;
    public Image videoAdIcon4;
    public Text videoAdRewardText;
    /// <summary>
    /// Rolled and sized in clickedVideoAdButton and held until clickedCollectVideoAdButton pays
    /// them. The amount is seconds for the boost rewards and a currency count for the others.
    /// </summary>
    public int videoAdRewardNum = 0;
    public int videoAdRewardAmt = 0;
    public Text videoAdTotalBonusText;
    public GameObject videoAdWatchButton;
    public GameObject videoAdCollectButton;
    /// <summary>
    /// Seconds of boost left. Collecting adds to them, so rewards stack; Update counts them down
    /// and hides the matching icon when they reach zero.
    /// </summary>
    public float videoAdDmgBoostTimer = 0f;
    public float videoAdGoldBoostTimer = 0f;
    public GameObject videoAdDmgIcon;
    public GameObject videoAdGoldIcon;
    public GameObject videoAdSpeedIcon;
    public GameObject adMilestoneNo;
    public Text adMilestoneNoProgressText;
    public Slider adMilestoneNoSlider;
    /// <summary>
    /// Exactly one of adMilestoneNo and adMilestoneYes is shown, depending on whether the last
    /// counted ad completed a block of five.
    /// </summary>
    public GameObject adMilestoneYes;

    [Header("Daily Play")]
    public GameObject dailyPlayButton;
    public GameObject dailyPlayPanel;
    public Text dailyPlayConsecDaysText;
    public Text dailyPlayGoldText;
    public Text dailyPlayBpText;
    public Text dailyPlayGemText;

    [Header("Sprites")]
    public Sprite dmgSprite;
    public Sprite goldSprite;
    public Sprite bpSprite;
    public Sprite gemSprite;
    public Sprite speedSprite;
    public Sprite starSpriteYellow;
    public Sprite starSpriteGrey;

    [Header("Hero Panel")]
    public GameObject heroUnlockPanel;
    public GameObject heroViewPanel;
    public GameObject heroButtonSelectBg;
    public GameObject heroButtonUnlock;
    public GameObject heroButtonView;
    public Text heroButtonUnlockText;
    public Text heroButtonViewText;

    [Header("Research Panel")]
    public GameObject researchPanel;
    public GameObject runestonesPanel;
    public GameObject treePanel;
    public GameObject researchSelectBg;
    public GameObject researchButton;
    public GameObject runestonesButton;
    public GameObject treeButton;
    public Text researchButtonText;
    public Text runestonesButtonText;
    public Text treeButtonText;

    [Header("Collections Panel")]
    public GameObject artifactsPanel;
    public GameObject cardsPanel;
    public GameObject collectionsSelectBg;
    public GameObject artifactsButton;
    public GameObject cardsButton;
    public Text artifactsButtonText;
    public Text cardsButtonText;

    [Header("Challenges Panel")]
    public GameObject achievementsPanel;
    public GameObject missionsPanel;
    public GameObject challengesButtonSelectBg;
    public GameObject achievementsButton;
    public GameObject missionsButton;
    public Text achievementsButtonText;
    public Text missionsButtonText;

    [Header("Settings Panel")]
    public GameObject settingsPanel;
    public GameObject faqPanel;
    public GameObject changeLogPanel;
    public GameObject settingsButtonSelectBg;
    public GameObject settingsButton;
    public GameObject faqButton;
    public GameObject changeLogButton;
    public Text settingsButtonText;
    public Text faqButtonText;
    public Text changeLogButtonText;

    [Header("Artifacts")]
    public GameObject artifactButton;
    public GameObject artifactPanel;

    // Epic Boss
    [Header("Minigames")]
    public GameObject epicBossPanel;
    public Image epicBossImage;
    public Image epicBossImage1;
    public Text epicBossText;

    // Tournament
    public Image tournamentImage;
    public Text tournamentText;
    public GameObject tournamentNotif;

    public GameObject tournPanel;
    public GameObject tournNaPanel;
    public GameObject tournNaConnectedPanel;
    public GameObject tournNaNotConnectedPanel;
    public Text tournNaTimeText;
    public GameObject tournBoostPanel;
    public GameObject tournBoostBuyButtonKong;

    // Orc Horde
    public GameObject orcHordePanel;
    public Text orcHordeKillsText;
    public Image orcHordeImage;
    public Text orcHordeText;
    public Button orcHordePlayButton;
    public Text orcHordePlayButtonText;

    public GameObject wave50MilestonePanel;

    // Boss Rush
    public GameObject bossRushPanel;
    public Image bossRushImage;
    public Image bossRushImage1;
    public Text bossRushText;
    /// <summary>
    /// 0 means Boss Rush is off; clickedPlayBossRushButton sets 5. updateBossRushButton drops it
    /// back to 0 once onWaveNum reaches GameManager.maxBossRushWave, and continue, prestige and
    /// both challenge-map steps also zero it.
    /// </summary>
    public int bossRushActive = 0;

    // Challenge Map
    public GameObject challengeMapPanel;
    public Image challengeMapImage;
    public Image challengeMapImage1;
    public Image challengeMapImage2;
    public Text challengeMapText;

    public Text challengeMapKillRecordText;
    public Button challengeMapPlayButton;
    public Text challengeMapPlayButtonText;

    public GameObject challengeMapStartButton;
    public GameObject challengeMapDefeatPanel;
    public Text challengeMapDefeatPanelKillsText;
    public Text challengeMapDefeatPanelRecordKillsText;
    public Text challengeMapDefeatPanelRewardText;

    // Bounty Boss
    [Header("Bounty Boss")]
    public Image bountyImage;
    public Image bountyImage1;
    public Text bountyText;

    public GameObject bountyNotif;
    public GameObject bountyPanel;
    public GameObject bountyNotHighEnoughWave;
    public GameObject bountyReadyToPlay;

    public Text bountyBossNameText;
    public Text bountyBossSkillText;
    public Slider bountyBossSlider;
    public Text bountyBossHpText;

    public GameObject bountyReadyToPlaySpawnsRem;
    public Text spawnsRemText;

    public GameObject bountyReadyToPlaySpawnsRemNo;
    public Button spawnsBuyButton;
    public Text spawnsBuyText1;
    public Text spawnsBuyText2;

    public GameObject bountyReadyToPlaySpawnCover;
    public GameObject bountyReadyToPlayActiveCover;

    public GameObject bountyNotConnected;

    /// <summary>
    /// Cached by clickedBountyButton when no spawns are left and charged by clickedBountyBuySpawns,
    /// so a purchase uses the prices from the last panel refresh.
    /// </summary>
    int bountySpawnBpCost = 0;
    int bountySpawnGemCost = 0;

    [Header("IAP Packs")]
    public GameObject packStarterButton;
    public GameObject packProButton;
    public GameObject packEpicButton;
    public GameObject packPanelMain;
    public GameObject packPanelStarter;
    public GameObject packPanelPro;
    public GameObject packPanelEpic;
    public Text packStarterTimeText;
    public Text packProTimeText;
    public Text packEpicTimeText;
    public GameObject packStarterKongButton;
    public GameObject packProKongButton;
    public GameObject packEpicKongButton;

    public GameObject iapAdButton;
    public GameObject iapAdPanel;
    public GameObject iapAdPanelMobile;
    public GameObject iapAdPanelKong;

    [Header("Skill Buttons")]
    public Image skillIcon1;
    public Image skillIcon2;
    public Image skillIcon3;
    public Image skillIcon4;
    public Button skillButton1;
    public Button skillButton2;
    public Button skillButton3;
    public Button skillButton4;
    public Image skillFillYellow1;
    public Image skillFillYellow2;
    public Image skillFillYellow3;
    public Image skillFillYellow4;
    public Image skillFillGrey1;
    public Image skillFillGrey2;
    public Image skillFillGrey3;
    public Image skillFillGrey4;
    public Text skillTimeText1;
    public Text skillTimeText2;
    public Text skillTimeText3;
    public Text skillTimeText4;
    public GameObject skillEquipText1;
    public GameObject skillEquipText2;
    public GameObject skillEquipText3;
    public GameObject skillEquipText4;
    /// <summary>
    /// Indexed by skill id, with 0 as the empty-slot sprite, so it needs an entry for every id a
    /// slot can hold (0 to 8 in useSkill).
    /// </summary>
    public List<Sprite> listSkillSprites;

    public GameObject resMainButton;
    /// <summary>
    /// Scroll content of the research menu; useSkill scrolls it to y 575 when an empty slot is
    /// pressed.
    /// </summary>
    public RectTransform resMenuContent;

    [Header("Notif Icons")]
    public GameObject uiMissionNotif;
    public GameObject menuMissionNotif;
    public GameObject innerAchieveNotif;
    public GameObject innerMissionNotif;

    [Header("IAPs")]
    public GameObject iapBlackBg;
    public GameObject iapPurchasing;
    public GameObject iapFailed;
    public GameObject iapSuccessful;
    public Button giftButton;

    [Header("Main Menu")]
    public GameObject mainMenu;
    public Image mainMenuIcon;
    public Text mainMenuTitle;
    public GameObject mainMenuButtonSelectedBg;
    /// <summary>
    /// mainMenuButtons, mainMenuPanels, mainMenuIcons and mainMenuTitles are parallel lists.
    /// clickedMenuHeaderButton uses one index across all four, so they need the same length and
    /// order.
    /// </summary>
    public List<GameObject> mainMenuButtons;
    public List<GameObject> mainMenuPanels;
    public List<Sprite> mainMenuIcons;
    public List<string> mainMenuTitles;

    [Header("Text Panels")]
    public GameObject bountyBossIncomingPanel;
    public GameObject epicBossIncomingPanel;
    public GameObject bossIncomingPanel;
    public GameObject miniBossIncomingPanel;
    public GameObject highestWavePanel;
    public Text highestWavePanelText;
    public GameObject orcHordeIncomingPanel;

    [Header("Defeat Panel")]
    public GameObject defeatNewPlayerPanel;
    public Text defeatNewPlayerWaveText;
    public GameObject defeatPanel;

    [Header("Language Panel")]
    public GameObject languagePanel;
    public List<Text> listLanguageButtonTexts;

    [Header("Parents")]
    public GameObject combatUiParent;
    public GameObject combatObjectsParent;

    [Header("Text Object Pools")]
    public List<Text> dmgTextPool;

    [Header("Loot Objects")]
    public List<GoldDrop> goldDropPool;
    public GoldDrop chestDropSmall;
    public GoldDrop chestDropMedium;
    public GoldDrop chestDropBig;
    public GoldDrop chestDropHuge;

    [Header("Particles")]                         // Particles
    public GameObject particlesBuiltTower;
    public List<GameObject> particlesLevelUp;
    public GameObject particlesTeleportEnemyAwayEnd;
    public List<ParticleSystem> bloodPool;
    public List<ParticleSystem> meleeCritPool;
    public List<ParticleSystem> rangeCritPool;
    public List<ParticleSystem> mageCritPool;
    public List<StatusEffectFollower> frostPool;
    public List<StatusEffectFollower> poisonPool;
    public List<StatusEffectFollower> bleedPool;
    public List<StunEffectFollower> stunPool;
    public List<StatusEffectFollower> freezePool;
    public List<ParticleSystem> goldDropParticlesPool;
    public ParticleSystem goldDropBossParticles;
    public ParticleSystem goldDropChestParticles;
    public List<GoldLustMark> goldLustMarkPool;
    /// <summary>
    /// GameObject pools here are served by getPoolObject, where an object counts as free only while
    /// it is inactive.
    /// </summary>
    public List<GameObject> useSpellParticlesPool;
    public List<GameObject> enemySkillHealPool;
    public List<GameObject> enemySkillTelePool;
    public List<GameObject> particlesPowerShot;
    public List<GameObject> particlesFireExplosion;
    public List<GameObject> particlesExplosiveShot;
    public List<GameObject> particlesPierceShot;
    public List<GameObject> particlesLightning;
    public List<GameObject> particlesRainOfFire;
    public List<GameObject> particlesDeathAwaits;
    public GameObject exoticSkillMelee;
    public GameObject exoticSkillRange;
    public GameObject exoticSkillMage;
    public GameObject spDropPuff;
    public GameObject spDropGlow;

    [Header("Enemies")]
    public List<EnemyHpBar> enemyHpBarPool;
    public EnemyHpBar enemyHpBarBoss;
    public EnemyHpBar enemyHpBarEpicBoss;
    public EnemyHpBar enemyHpBarBountyBoss;

    public List<EnemyUiFollower> enemyUiFollowerPool;
    public GameObject enemyFocusArrow;
    public List<EnemyHpBar> orcHordeHpBarPool;

    // Shields
    public List<EnemyShield> enemyMeleeShieldPool;
    public List<EnemyShield> enemyRangeShieldPool;
    public List<EnemyShield> enemyMageShieldPool;

    [Header("Materials")]
    public Material matPlacementLocked;
    public Material matPlacementUnlockedInactive;
    public Material matPlacementUnlockedMelee;
    public Material matPlacementUnlockedRange;
    public Material matPlacementUnlockedMage;

    [Header("Tutorial")]
    public GameObject tutBg;
    public GameObject tutParentForMovingThings;
    public Image soundImage;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    public GameObject tut1Panel;
    public GameObject tut1ArrowToMainMenu;
    public Transform tut1MainMenuButton;
    public Transform tut1MainMenuButtonParent;

    public GameObject tut2Panel;
    public GameObject tut2CellBg;
    public Transform tut2UnlockCell;
    public Transform tut2UnlockCellParent;

    public GameObject tut25Panel;
    public Transform tut25SummaryPanel;
    public Transform tut25DetailsPanel;
    public Transform tut25Parent;
    public GameObject tut25NewTowersPanel;

    public GameObject tut3Panel;
    public GameObject tut3PlacementGlow;

    public GameObject tut4Panel;
    public GameObject tut4CellBg;
    public Transform tut4HeroCell;
    public Transform tut4HeroCellParent;

    public GameObject tut5Panel;
    public Transform tut5UpgradePanel;
    public Transform tut5UpgradePanelParent;

    public GameObject tut6Panel;
    public GameObject tut7Panel;
    public GameObject tut8Panel;
    public GameObject tut9Panel;

    /// <summary>
    /// Awake runs before Start on objects loaded with the scene, so their Start methods can already
    /// use Instance.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Initializes the ads SDK once, then applies a WebGL-only layout change.
    /// </summary>
    void Start()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId);
        }

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // Only WebGL builds move the daily play button to anchored position (0, 0); other
            // platforms keep the scene layout.
            dailyPlayButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Both branches show enemy HP after two cuts of 2% per level of auraLvl2 and artLvl5, applied
    /// in turn. Base 1000 with levels 5 and 3 gives 1000 × 0.90 × 0.94 = 846 HP. Outside a
    /// challenge map the header shows the wave number; while one loads or plays it shows challenge
    /// kills and uses challengeEnemyHp.
    /// </summary>
    public void updateWavePanel()
    {
        if (!isPlayingChallengeMap && !isLoadingChallengeMap)
        {
            waveNumText.text = "Wave " + GameManager.Instance.onWaveNum.ToString("0");

            double enemyHpToUse = GameManager.Instance.baseEnemyHp;
            enemyHpToUse *= 1f - GameManager.Instance.auraLvl2 * 0.02f;
            enemyHpToUse *= 1f - GameManager.Instance.artLvl5 * 0.02f;
            // Rounding, then formatting with "0", hands convertNumberFormat the plain digit string
            // it needs.
            enemyHpToUse = System.Math.Round(enemyHpToUse, 0);

            waveHpText.text = convertNumberFormat(enemyHpToUse.ToString("0")) + " HP";
        }
        else
        {
            // Kills use group separators, for example 1,234 Kills.
            waveNumText.text = EnemyManager.Instance.challengeKills.ToString("n0") + " Kills";

            double enemyHpToUse = EnemyManager.Instance.challengeEnemyHp;
            enemyHpToUse *= 1f - GameManager.Instance.auraLvl2 * 0.02f;
            enemyHpToUse *= 1f - GameManager.Instance.artLvl5 * 0.02f;
            enemyHpToUse = System.Math.Round(enemyHpToUse, 0);

            waveHpText.text = convertNumberFormat(enemyHpToUse.ToString("0")) + " HP";
        }
    }

    /// <summary>
    /// Whole balances with group separators. It is called after each change to gold, gems or
    /// blueprints made in this class.
    /// </summary>
    public void updateResourcePanel()
    {
        resGoldText.text = GameManager.Instance.resGold.ToString("n0");
        resGemsText.text = GameManager.Instance.resGems.ToString("n0");
        resBpsText.text = GameManager.Instance.resBps.ToString("n0");
    }

    /// <summary>
    /// Shows Boss Rush as N/A, Ready! or Active. The end check comes first, so a rush that has just
    /// hit its target shows N/A at once. For example, with target 60, reaching wave 60 with
    /// bossRushActive 5 resets it to 0, and since 60 ≥ 60 the label reads N/A.
    /// </summary>
    public void updateBossRushButton()
    {
        int max = GameManager.Instance.maxBossRushWave;

        if (bossRushActive > 0 && GameManager.Instance.onWaveNum >= max)
        {
            bossRushActive = 0;
        }

        if (bossRushActive == 0)
        {
            // Below highest wave 100, Boss Rush is unavailable whatever the target is.
            if (GameManager.Instance.statHighestWave < 100)
            {
                bossRushText.text = "N/A";
                bossRushText.color = colorWhite;
                bossRushImage.color = colorWhiteFaded;
                bossRushImage1.color = colorWhiteFaded;
            }
            else if (GameManager.Instance.onWaveNum >= max)
            {
                bossRushText.text = "N/A";
                bossRushText.color = colorWhite;
                bossRushImage.color = colorWhiteFaded;
                bossRushImage1.color = colorWhiteFaded;
            }
            else
            {
                bossRushText.text = "Ready!";
                bossRushText.color = colorYellow;
                bossRushImage.color = colorWhite;
                bossRushImage1.color = colorWhite;
            }
        }
        else
        {
            bossRushText.text = "Active";
            bossRushText.color = colorGreen;
            bossRushImage.color = colorWhite;
            bossRushImage1.color = colorWhite;
        }
    }

    /// <summary>
    /// Clears the field without changing the wave number or base HP, so the same wave is fought
    /// again once needNewWave is seen. The orc horde state is cleared along with it.
    /// </summary>
    public void clickedRestartWaveNewPlayer()
    {
        isWatchingAd = false;
        SoundManager.Instance.playPrestige();
        defeatNewPlayerPanel.SetActive(false);

        // remove all enemies from field
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            GameObject thisEnemyObject = thisEnemy.gameObject;

            EnemyManager.Instance.listCurrEnemies.Remove(thisEnemy);
            // Nothing pauses the game here, so the leaked enemy must stop now: its Update before
            // the Destroy takes effect would leak again and reopen the panel.
            thisEnemy.enabled = false;
            Destroy(thisEnemyObject);
        }

        GameManager.Instance.orcHordeActiveTime = 0;
        EnemyManager.Instance.orcsInPlay = 0;
        EnemyManager.Instance.needNewWave = true;
    }

    /// <summary>
    /// Off WebGL, the player continues by watching a rewarded video, or at once when none is ready
    /// or skip-ads was bought. On WebGL it costs gems instead: 4 per full 10 waves of half the
    /// current wave, at least 4. Wave 95 gives 47, so 4 × 4 = 16 gems; wave 15 gives 7, so 0,
    /// raised to 4.
    /// </summary>
    public void clickedTimeWarpButton()
    {
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            // Set before Show so Update pauses the game while the video runs; buttonDefeatContinue
            // clears it.
            isWatchingAd = true;

            if (Advertisement.IsReady("rewardedVideo") && !GameManager.Instance.iapSkipAds)
            {
                var options = new ShowOptions { resultCallback = HandleTimeWarpAdResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                buttonDefeatContinue();
            }
        }
        else
        {
            int wavesBack = GameManager.Instance.onWaveNum / 2;
            int gemCost = wavesBack / 10 * 4;

            if (gemCost < 4)
            {
                gemCost = 4;
            }

            GameManager.Instance.resGems -= gemCost;
            updateResourcePanel();
            buttonDefeatContinue();
        }
    }

    /// <summary>
    /// Called by Unity Ads when the time-warp video closes. Every ShowResult value leads to the
    /// continue.
    /// </summary>
    void HandleTimeWarpAdResult(ShowResult result)
    {
        // Video was closed... regardless of result, just apply reward
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("ad_provider", "UnityAds");
        // Sends an ad_watched event with the provider name through AppsFlyer before the continue
        // starts.
        AppsFlyer.trackRichEvent("ad_watched", eventValues);

        buttonDefeatContinue();
    }

    /// <summary>
    /// Starts the continue transition: it closes the defeat panel, fades the white overlay in and
    /// raises isContinuing. Update calls doContinue five seconds later, when the screen is already
    /// fully white.
    /// </summary>
    public void buttonDefeatContinue()
    {
        isWatchingAd = false;
        SoundManager.Instance.playPrestige();
        defeatPanel.SetActive(false);

        // Shade In! (very slow)
        prestigeWhiteBg.gameObject.SetActive(true);

        // Instantly 0% alpha (invisible)
        prestigeWhiteBg.canvasRenderer.SetAlpha(0.0f);

        // Start fading to 100% alpha (fully visible) over 4 seconds.
        prestigeWhiteBg.CrossFadeAlpha(1.0f, 4f, false);

        isContinuing = true;
    }

    /// <summary>
    /// Boss Rush target wave: half the current wave, raised by 2% per auraLvl6 level and 1% to 5%
    /// per level of the five Boss Rush cards, then truncated and rounded down to a multiple of 5.
    /// Wave 123 with auraLvl6 at 2 and no cards gives 61.5 × 1.04 = 63.96, then 63, then 60. It
    /// reads onWaveNum, so callers run it before changing the wave.
    /// </summary>
    public int getMaxBossRushWave()
    {
        float wave = GameManager.Instance.onWaveNum * 0.5f;
        float mult = 1f;

        mult += GameManager.Instance.auraLvl6 * 0.02f;          // improver

        // Boss Rush Cards
        mult += GameManager.Instance.cardBossRushWave1 * 0.01f;         // Increase the target wave for Boss Rush by 1%
        mult += GameManager.Instance.cardBossRushWave2 * 0.02f;         // Increase the target wave for Boss Rush by 2%
        mult += GameManager.Instance.cardBossRushWave3 * 0.03f;         // Increase the target wave for Boss Rush by 3%
        mult += GameManager.Instance.cardBossRushWave4 * 0.04f;         // Increase the target wave for Boss Rush by 4%
        mult += GameManager.Instance.cardBossRushWave5 * 0.05f;         // Increase the target wave for Boss Rush by 5%

        int final = (int)(wave * mult);
        // The remainder by 5 is subtracted, so 63 becomes 60 and 65 stays 65.
        int mod = final % 5;

        return final - mod;
    }

    /// <summary>
    /// Runs from Update five seconds after buttonDefeatContinue. It ends Boss Rush, fixes the next
    /// target from the wave reached, clears every enemy and sends the wave back by half, rounded
    /// up: wave 101 loses 50 and continues at 51. Towers and the map stay as they are, base HP is
    /// recomputed for the new wave, and the overlay is hidden before saving.
    /// </summary>
    public void doContinue()
    {
        bossRushActive = 0;
        // Computed before onWaveNum changes, so the target comes from the wave reached, not from
        // the wave sent back to.
        GameManager.Instance.maxBossRushWave = getMaxBossRushWave();

        // send back
        int fiftyPercent = (int)(GameManager.Instance.onWaveNum / 2f);
        // The half taken off is truncated, so an odd wave keeps the larger part: 7 becomes 4.
        int sendBack = GameManager.Instance.onWaveNum - fiftyPercent;

        // remove all enemies from field
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            GameObject thisEnemyObject = thisEnemy.gameObject;

            EnemyManager.Instance.listCurrEnemies.Remove(thisEnemy);
            Destroy(thisEnemyObject);
        }

        // set new wave numbers
        GameManager.Instance.baseEnemyHp = GameManager.Instance.calcNewEnemyHp(10, 1, sendBack);
        GameManager.Instance.onWaveNum = sendBack;
        updateWavePanel();
        GameManager.Instance.orcHordeActiveTime = 0;
        EnemyManager.Instance.orcsInPlay = 0;
        EnemyManager.Instance.needNewWave = true;

        updateBossRushButton();

        isContinuing = false;
        prestigeWhiteBg.gameObject.SetActive(false);

        DataManager.Instance.saveData(true);
    }

    /// <summary>
    /// Prestige flow: stores the keep-towers choice, closes the defeat panel, fades to white and
    /// raises isPrestiging. Update calls doPrestige five seconds later.
    /// </summary>
    public void buttonDefeatRestart(bool _keepTowers)
    {
        SoundManager.Instance.playPrestige();

        keepTowers = _keepTowers;
        defeatPanel.SetActive(false);

        // Shade In! (very slow)
        prestigeWhiteBg.gameObject.SetActive(true);

        // Instantly 0% alpha (invisible)
        prestigeWhiteBg.canvasRenderer.SetAlpha(0.0f);

        // Start fading to 100% alpha (fully visible) over 4 seconds.
        prestigeWhiteBg.CrossFadeAlpha(1.0f, 4f, false);

        isPrestiging = true;
    }

    /// <summary>
    /// Restarts the run at wave 1 and base HP 10 on the next map. The old map's placements are
    /// cleared while listTowerPlacements still points to them, and only then is the list switched.
    /// After that, towers are either parked off the field or placed on the new map's slots by
    /// onPlaceNum. The Boss Rush target uses the wave before the reset, a rate prompt may open on
    /// mobile, and the save comes last.
    /// </summary>
    public void doPrestige()
    {
        // remove all enemies from field
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            GameObject thisEnemyObject = thisEnemy.gameObject;

            EnemyManager.Instance.listCurrEnemies.Remove(thisEnemy);
            Destroy(thisEnemyObject);
        }
        // A bounty boss on the field went with the rest, so the bounty can be spawned again.
        GameManager.Instance.bountyIsSpawned = false;

        bossRushActive = 0;
        // Taken while onWaveNum still holds the wave reached, before it drops to 1 below.
        GameManager.Instance.maxBossRushWave = getMaxBossRushWave();

        GameManager.Instance.baseEnemyHp = 10;
        GameManager.Instance.onWaveNum = 1;

        // Closes the tower menu and clears the selection before placements are emptied, so no
        // selection points at a slot being cleared.
        TowerManager.Instance.upgradeTowerMenu.SetActive(false);
        TowerManager.Instance.activePlacement = null;
        TowerManager.Instance.activeTower = null;
        TowerManager.Instance.updateRangeCircle();
        GameManager.Instance.statPrestiges++;
        GameManager.Instance.statCurrRunTime = 0;

        // Reset Towers
        for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
        {
            TowerManager.Instance.listTowerPlacements[i].thisTower = null;
            TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
        }

        // Change Maps
        listMaps[GameManager.Instance.onMapNum].SetActive(false);
        GameManager.Instance.onMapNum++;
        if (GameManager.Instance.onMapNum >= listMaps.Count)
        {
            GameManager.Instance.onMapNum = 0;
        }
        listMaps[GameManager.Instance.onMapNum].SetActive(true);

        // Set new list for towerplacements
        if (GameManager.Instance.onMapNum == 0)          // dungeon
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDungeon;
            mainCamera.transform.position = new Vector3(0f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 1)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsIslands;
            mainCamera.transform.position = new Vector3(-9f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 2)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsTemple;
            mainCamera.transform.position = new Vector3(-5f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 3)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsUndead;
            mainCamera.transform.position = new Vector3(-1f, 20f, 4f);
        }
        else if (GameManager.Instance.onMapNum == 4)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDesert;
            mainCamera.transform.position = new Vector3(-4f, 20f, -2f);
        }

        // Without keepTowers, every tower's onPlaceNum is set to 0, each is moved to (0, 65, 0)
        // and the active count is zeroed.
        if (!keepTowers)
        {
            // remove towers from all placements
            for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
            {
                TowerManager.Instance.listTowerPlacements[i].thisTower = null;
                TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
            }

            // reset towers
            for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
            {
                TowerManager.Instance.listTowers[i].onPlaceNum = 0;
                TowerManager.Instance.listTowers[i].transform.position = new Vector3(0f, 65f, 0f);
            }
            TowerManager.Instance.numActiveTowers = 0;
        }
        else
        {
            // With keepTowers, each placed tower takes the same slot index on the new map, so
            // onPlaceNum 3 goes to listTowerPlacements[2]. The new map's list needs at least as
            // many slots as the highest onPlaceNum in use.
            for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
            {
                Tower thisTower = TowerManager.Instance.listTowers[i];

                if (thisTower.onPlaceNum > 0)
                {
                    thisTower.transform.position = TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].gameObject.transform.position;
                    TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].thisTower = thisTower;
                    TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].updatePlacementObject();
                }
            }
        }

        updateWavePanel();

        GameManager.Instance.orcHordeActiveTime = 0;
        EnemyManager.Instance.orcsInPlay = 0;

        updateBossRushButton();

        isPrestiging = false;
        prestigeWhiteBg.gameObject.SetActive(false);

        // ask to rate
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            // Asks at most once: hasAskedToRate is set before the panel opens, and only players
            // past wave 80 who have not rated are asked.
            if ((GameManager.Instance.statHighestWave >= 80) && (GameManager.Instance.hasRatedGame == false) && (GameManager.Instance.hasAskedToRate == false))
            {
                GameManager.Instance.hasAskedToRate = true;
                ratePanel.SetActive(true);
            }
        }

        EnemyManager.Instance.needNewWave = true;

        // Saved with saveData(true) after the map, towers and counters are all in their new state.
        DataManager.Instance.saveData(true);
    }

    /// <summary>
    /// Either answer closes the panel. Only yes marks the game as rated and opens the store page,
    /// and only on iOS and Android.
    /// </summary>
    public void clickedRateButton(bool yesButton)
    {
        ratePanel.SetActive(false);

        if (yesButton == true)
        {
            GameManager.Instance.hasRatedGame = true;

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_STORE_ID");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("market://details?id=com.example.towerdefense");
            }
        }
    }

    // Main Menu

    public void openMainMenu()
    {
        // Refused at tutorial step 3. Opening it at step 1 moves the tutorial on to step 2.
        if (DataManager.Instance.onTutNum == 3) { return; }
        mainMenu.SetActive(true);

        if (DataManager.Instance.onTutNum == 1)
        {
            DataManager.Instance.onTutNum = 2;
            doTutorial();
        }
    }

    /// <summary>
    /// Activates the panel at the clicked button's index and hides all others, then sets the icon,
    /// title and highlight from the same index. A button missing from mainMenuButtons leaves every
    /// panel hidden and the header unchanged.
    /// </summary>
    public void clickedMenuHeaderButton(GameObject thisButton)
    {
        for (int i = 0; i < mainMenuButtons.Count; i++)
        {
            if (mainMenuButtons[i] == thisButton)
            {
                mainMenuPanels[i].SetActive(true);
                mainMenuIcon.sprite = mainMenuIcons[i];
                mainMenuTitle.text = mainMenuTitles[i];
                mainMenuButtonSelectedBg.transform.position = thisButton.transform.position;
            }
            else
            {
                mainMenuPanels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 0 selects the unlock tab and any other value selects the view tab. The highlight moves to
    /// the chosen button, 2 units higher in local space, and that button's label turns green.
    /// </summary>
    public void clickedHeroPanelButton(int _buttonNum)
    {
        if (_buttonNum == 0)
        {
            // Local positions are used, so the highlight and the buttons have to share a parent
            // for this to line up.
            heroButtonSelectBg.transform.localPosition = new Vector2(heroButtonUnlock.transform.localPosition.x, heroButtonUnlock.transform.localPosition.y + 2f);

            heroButtonUnlockText.color = colorGreen;
            heroButtonViewText.color = colorWhite;

            heroUnlockPanel.SetActive(true);
            heroViewPanel.SetActive(false);
        }
        else
        {
            heroButtonSelectBg.transform.localPosition = new Vector2(heroButtonView.transform.localPosition.x, heroButtonView.transform.localPosition.y + 2f);

            heroButtonUnlockText.color = colorWhite;
            heroButtonViewText.color = colorGreen;

            heroUnlockPanel.SetActive(false);
            heroViewPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 0 selects the Skills tab, 1 the second tab and any other value the third; all three branches
    /// move the highlight and colors the same way.
    /// </summary>
    public void clickedResearchPanelButton(int _buttonNum)
    {
        if (_buttonNum == 0)            // Skills
        {
            researchSelectBg.transform.localPosition = new Vector2(researchButton.transform.localPosition.x, researchButton.transform.localPosition.y + 2f);

            researchButtonText.color = colorGreen;
            runestonesButtonText.color = colorWhite;
            treeButtonText.color = colorWhite;

            researchPanel.SetActive(true);
            runestonesPanel.SetActive(false);
            treePanel.SetActive(false);
        }
        else if (_buttonNum == 1)       // Tower
        {
            researchSelectBg.transform.localPosition = new Vector2(runestonesButton.transform.localPosition.x, runestonesButton.transform.localPosition.y + 2f);

            researchButtonText.color = colorWhite;
            runestonesButtonText.color = colorGreen;
            treeButtonText.color = colorWhite;

            researchPanel.SetActive(false);
            runestonesPanel.SetActive(true);
            treePanel.SetActive(false);
        }
        else                            // Hero
        {
            researchSelectBg.transform.localPosition = new Vector2(treeButton.transform.localPosition.x, treeButton.transform.localPosition.y + 2f);

            researchButtonText.color = colorWhite;
            runestonesButtonText.color = colorWhite;
            treeButtonText.color = colorGreen;

            researchPanel.SetActive(false);
            runestonesPanel.SetActive(false);
            treePanel.SetActive(true);
        }
    }

    /// <summary>
    /// 0 shows artifacts and any other value shows cards; the other panel is hidden each time.
    /// </summary>
    public void clickedCollectionsPanelButton(int _buttonNum)
    {
        if (_buttonNum == 0)            // Artifacts
        {
            collectionsSelectBg.transform.localPosition = new Vector2(artifactsButton.transform.localPosition.x, artifactsButton.transform.localPosition.y + 2f);

            artifactsButtonText.color = colorGreen;
            cardsButtonText.color = colorWhite;

            artifactsPanel.SetActive(true);
            cardsPanel.SetActive(false);
        }
        else                            // Blueprints
        {
            collectionsSelectBg.transform.localPosition = new Vector2(cardsButton.transform.localPosition.x, cardsButton.transform.localPosition.y + 2f);

            artifactsButtonText.color = colorWhite;
            cardsButtonText.color = colorGreen;

            artifactsPanel.SetActive(false);
            cardsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 0 shows achievements and any other value shows missions.
    /// </summary>
    public void clickedChallengesPanelButton(int _buttonNum)
    {
        if (_buttonNum == 0)
        {
            challengesButtonSelectBg.transform.localPosition = new Vector2(achievementsButton.transform.localPosition.x, achievementsButton.transform.localPosition.y + 2f);

            achievementsButtonText.color = colorGreen;
            missionsButtonText.color = colorWhite;

            achievementsPanel.SetActive(true);
            missionsPanel.SetActive(false);
        }
        else
        {
            challengesButtonSelectBg.transform.localPosition = new Vector2(missionsButton.transform.localPosition.x, missionsButton.transform.localPosition.y + 2f);

            achievementsButtonText.color = colorWhite;
            missionsButtonText.color = colorGreen;

            achievementsPanel.SetActive(false);
            missionsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 0 shows settings, 1 the FAQ and any other value the change log.
    /// </summary>
    public void clickedSettingsPanelButton(int _buttonNum)
    {
        if (_buttonNum == 0)                // Settings
        {
            settingsButtonSelectBg.transform.localPosition = new Vector2(settingsButton.transform.localPosition.x, settingsButton.transform.localPosition.y + 2f);

            settingsButtonText.color = colorGreen;
            faqButtonText.color = colorWhite;
            changeLogButtonText.color = colorWhite;

            settingsPanel.SetActive(true);
            faqPanel.SetActive(false);
            changeLogPanel.SetActive(false);
        }
        else if (_buttonNum == 1)           // FAQ
        {
            settingsButtonSelectBg.transform.localPosition = new Vector2(faqButton.transform.localPosition.x, faqButton.transform.localPosition.y + 2f);

            settingsButtonText.color = colorWhite;
            faqButtonText.color = colorGreen;
            changeLogButtonText.color = colorWhite;

            settingsPanel.SetActive(false);
            faqPanel.SetActive(true);
            changeLogPanel.SetActive(false);
        }
        else                                // Change Log
        {
            settingsButtonSelectBg.transform.localPosition = new Vector2(changeLogButton.transform.localPosition.x, changeLogButton.transform.localPosition.y + 2f);

            settingsButtonText.color = colorWhite;
            faqButtonText.color = colorWhite;
            changeLogButtonText.color = colorGreen;

            settingsPanel.SetActive(false);
            faqPanel.SetActive(false);
            changeLogPanel.SetActive(true);
        }
    }

    // Skill Buttons

    public void updateSkillPanel()
    {
        int skillNum1 = GameManager.Instance.useSkillNum1;
        skillIcon1.sprite = listSkillSprites[skillNum1];
        if (skillNum1 > 0)
        {
            skillIcon1.color = colorWhite;
            skillEquipText1.SetActive(false);
        }
        else
        {
            // Kept enabled so that pressing an empty slot reaches useSkill, which routes it to the
            // research menu.
            skillButton1.enabled = true;
            skillIcon1.color = colorGreyVeryDarkFaded;
            skillEquipText1.SetActive(true);

            skillTimeText1.gameObject.SetActive(false);
            skillFillGrey1.gameObject.SetActive(false);
            skillFillYellow1.gameObject.SetActive(false);
        }

        int skillNum2 = GameManager.Instance.useSkillNum2;
        skillIcon2.sprite = listSkillSprites[skillNum2];
        if (skillNum2 > 0)
        {
            skillIcon2.color = colorWhite;
            skillEquipText2.SetActive(false);
        }
        else
        {
            skillButton2.enabled = true;
            skillIcon2.color = colorGreyVeryDarkFaded;
            skillEquipText2.SetActive(true);

            skillTimeText2.gameObject.SetActive(false);
            skillFillGrey2.gameObject.SetActive(false);
            skillFillYellow2.gameObject.SetActive(false);
        }

        int skillNum3 = GameManager.Instance.useSkillNum3;
        skillIcon3.sprite = listSkillSprites[skillNum3];
        if (skillNum3 > 0)
        {
            skillIcon3.color = colorWhite;
            skillEquipText3.SetActive(false);
        }
        else
        {
            skillButton3.enabled = true;
            skillIcon3.color = colorGreyVeryDarkFaded;
            skillEquipText3.SetActive(true);

            skillTimeText3.gameObject.SetActive(false);
            skillFillGrey3.gameObject.SetActive(false);
            skillFillYellow3.gameObject.SetActive(false);
        }

        int skillNum4 = GameManager.Instance.useSkillNum4;
        skillIcon4.sprite = listSkillSprites[skillNum4];
        if (skillNum4 > 0)
        {
            skillIcon4.color = colorWhite;
            skillEquipText4.SetActive(false);
        }
        else
        {
            skillButton4.enabled = true;
            skillIcon4.color = colorGreyVeryDarkFaded;
            skillEquipText4.SetActive(true);

            skillTimeText4.gameObject.SetActive(false);
            skillFillGrey4.gameObject.SetActive(false);
            skillFillYellow4.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps slot 1 to 4 to the equipped skill id and runs that skill; any other slot number gives
    /// id 0 and is handled like an empty slot. Each skill method sets its active and cooldown
    /// timers in GameManager. Afterwards one mission step is counted, the spell counter goes up and
    /// missions are checked. The empty-slot path returns before any of that counting.
    /// </summary>
    public void useSkill(int skillNum)
    {
        int thisUseSkillNum = 0;

        if (skillNum == 1)
        {
            thisUseSkillNum = GameManager.Instance.useSkillNum1;
        }
        else if (skillNum == 2)
        {
            thisUseSkillNum = GameManager.Instance.useSkillNum2;
        }
        else if (skillNum == 3)
        {
            thisUseSkillNum = GameManager.Instance.useSkillNum3;
        }
        else if (skillNum == 4)
        {
            thisUseSkillNum = GameManager.Instance.useSkillNum4;
        }

        if (thisUseSkillNum == 0)
        {
            openMainMenu();
            clickedMenuHeaderButton(resMainButton);
            clickedResearchPanelButton(0);
            // Scrolls the research list to y 575 after switching to the Skills tab.
            resMenuContent.anchoredPosition = new Vector2(resMenuContent.anchoredPosition.x, 575);
            return;
        }
        else if (thisUseSkillNum == 1)      // Rain of Fire
        {
            useSkillRainOfFire();
        }
        else if (thisUseSkillNum == 2)      // Aura of Power
        {
            useSkillPowerAura();
        }
        else if (thisUseSkillNum == 3)      // Death Awaits
        {
            useSkillDeathAwaits();
        }
        else if (thisUseSkillNum == 4)      // Aura of Frenzy
        {
            useSkillFrenzyAura();
        }
        else if (thisUseSkillNum == 5)      // Supreme Freeze
        {
            useSkillFreeze();
        }
        else if (thisUseSkillNum == 6)      // Supreme Rain of Fire
        {
            useSkillRainOfFire2();
        }
        else if (thisUseSkillNum == 7)      // Prosper
        {
            useSkillProsper();
        }
        else if (thisUseSkillNum == 8)      // Deadly Strikes
        {
            useSkillDeadlyStrikes();
        }

        // Because of the else-if chain, when more than one of m7, m8 and m9 has number 5, only the
        // first of them counts this use.
        if (GameManager.Instance.m7Num == 5)        // Use ____ skills this game 
        {
            GameManager.Instance.m7CurrVal++;
        }
        else if (GameManager.Instance.m8Num == 5)   // Use ____ skills this game 
        {
            GameManager.Instance.m8CurrVal++;
        }
        else if (GameManager.Instance.m9Num == 5)   // Use ____ skills this game 
        {
            GameManager.Instance.m9CurrVal++;
        }

        GameManager.Instance.statPowerSpellsUsed++;
        GameManager.Instance.checkMissionCompletion();
    }

    /// <summary>
    /// Hits every enemy in the game area for lvl² × (150 + 25 × (lvl − 1)): level 1 deals 150, and
    /// level 3 deals 9 × 200 = 1800. Shields and armor are stripped first, so the whole hit reaches
    /// HP.
    /// </summary>
    public void useSkillRainOfFire()
    {
        SoundManager.Instance.playRainOfFire();

        GameManager.Instance.skillActive1 = GameManager.Instance.getMaxSkillActiveTime(1);
        GameManager.Instance.skillCooldown1 = GameManager.Instance.getMaxSkillCooldownTime(1);

        for (int i = 0; i < particlesRainOfFire.Count; i++)
        {
            particlesRainOfFire[i].SetActive(true);
        }

        int resLvl = GameManager.Instance.resLvlSkill1;

        int extraDmgPercentage = (resLvl - 1) * 25;
        double thisSkillPower = (resLvl * resLvl) * (150 + extraDmgPercentage);

        // Iterates from the end, so if takeDamage takes an enemy out of listCurrEnemies, the
        // entries still to visit keep their indices.
        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];

            if (thisEnemy.isInGameArea)
            {
                // FIRE!
                if (thisEnemy.shieldType > 0)
                {
                    thisEnemy.shieldObject.initObject();
                    thisEnemy.shieldType = 0;
                }
                if (thisEnemy.armorHp > 0)
                {
                    thisEnemy.armorHp = 0;
                }
                thisEnemy.takeDamage(thisSkillPower, false, null, false, true);
            }
        }
    }

    public void useSkillPowerAura()
    {
        SoundManager.Instance.playPowerAura();

        GameManager.Instance.skillActive2 = GameManager.Instance.getMaxSkillActiveTime(2);
        GameManager.Instance.skillCooldown2 = GameManager.Instance.getMaxSkillCooldownTime(2);
    }

    /// <summary>
    /// Takes resLvlSkill3 × 5 percent of each enemy's current HP, halved for mini bosses, bosses,
    /// chest mimics, epic bosses and bounty bosses. Level 4 on 5000 current HP deals 20%, which is
    /// 1000, or 500 against a boss. Since it is a share of current HP, each repeat cast deals less
    /// to the same enemy.
    /// </summary>
    public void useSkillDeathAwaits()
    {
        SoundManager.Instance.playDeathAwaits();

        GameManager.Instance.skillActive3 = GameManager.Instance.getMaxSkillActiveTime(3);
        GameManager.Instance.skillCooldown3 = GameManager.Instance.getMaxSkillCooldownTime(3);

        for (int i = 0; i < particlesDeathAwaits.Count; i++)
        {
            particlesDeathAwaits[i].SetActive(true);
        }

        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            if (EnemyManager.Instance.listCurrEnemies[i].isInGameArea)
            {
                // DIIIIIE!
                Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
                float percentMulti = GameManager.Instance.resLvlSkill3 * 5;

                if (thisEnemy.isMiniBoss || thisEnemy.isBoss || thisEnemy.isChestMimic || thisEnemy.isEpicBoss || thisEnemy.isBountyBoss)
                {
                    percentMulti *= 0.5f;
                }

                // val starts as the fraction (0.20 at level 4) and becomes the damage once it is
                // multiplied by currHp and rounded to whole HP.
                double val = percentMulti * 0.01f;

                val = (thisEnemy.currHp * val);
                val = System.Math.Round(val, 0);

                thisEnemy.takeDamage(val, false, null, false, true);
            }
        }
    }

    public void useSkillFrenzyAura()
    {
        SoundManager.Instance.playFrenzyAura();

        GameManager.Instance.skillActive4 = GameManager.Instance.getMaxSkillActiveTime(4);
        GameManager.Instance.skillCooldown4 = GameManager.Instance.getMaxSkillCooldownTime(4);
    }

    /// <summary>
    /// Freezes each enemy in the game area for 3 seconds plus 0.25 per research level above 1,
    /// never below 3 seconds: level 5 gives 4 seconds.
    /// </summary>
    public void useSkillFreeze()
    {
        SoundManager.Instance.playFreeze();

        GameManager.Instance.skillActive5 = GameManager.Instance.getMaxSkillActiveTime(5);
        GameManager.Instance.skillCooldown5 = GameManager.Instance.getMaxSkillCooldownTime(5);

        float extraFreezeTime = (GameManager.Instance.resLvlSkill5 - 1) * 0.25f;
        if (extraFreezeTime < 0f)
        {
            extraFreezeTime = 0f;
        }

        float thisSkillFreezeTime = 3f + extraFreezeTime;

        for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++)
        {
            if (EnemyManager.Instance.listCurrEnemies[i].isInGameArea)
            {
                EnemyManager.Instance.listCurrEnemies[i].applyFreeze(thisSkillFreezeTime);
            }
        }
    }

    /// <summary>
    /// Damage equals the summed getDps of placed, non-exotic towers times resLvlSkill6. Towers at
    /// 400 and 600 with level 3 deal 3000 to each enemy. Towers with onPlaceNum 0 are off the field
    /// and left out.
    /// </summary>
    public void useSkillRainOfFire2()
    {
        SoundManager.Instance.playRainOfFire();

        GameManager.Instance.skillActive6 = GameManager.Instance.getMaxSkillActiveTime(6);
        GameManager.Instance.skillCooldown6 = GameManager.Instance.getMaxSkillCooldownTime(6);

        for (int i = 0; i < particlesRainOfFire.Count; i++)
        {
            particlesRainOfFire[i].SetActive(true);
        }

        double totalDps = 0;

        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            Tower thisTower = TowerManager.Instance.listTowers[i];

            if (thisTower.onPlaceNum > 0 && thisTower.subClass.isExoticTower == false)
            {
                totalDps += thisTower.getDps(true, false, false);
            }
        }

        // With resLvlSkill6 at 0 the total becomes 0, and each enemy still takes a zero-damage hit
        // after losing its shield and armor.
        totalDps *= GameManager.Instance.resLvlSkill6;

        for (int i = EnemyManager.Instance.listCurrEnemies.Count - 1; i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];

            if (thisEnemy.isInGameArea)
            {
                // FIRE!
                if (thisEnemy.shieldType > 0)
                {
                    thisEnemy.shieldObject.initObject();
                    thisEnemy.shieldType = 0;
                }
                if (thisEnemy.armorHp > 0)
                {
                    thisEnemy.armorHp = 0;
                }
                thisEnemy.takeDamage(totalDps, false, null, false, true);
            }
        }
    }

    /// <summary>
    /// Prosper only plays a sound and starts its timers; this method does nothing to enemies or
    /// resources.
    /// </summary>
    public void useSkillProsper()
    {
        SoundManager.Instance.playFrenzyAura();

        GameManager.Instance.skillActive7 = GameManager.Instance.getMaxSkillActiveTime(7);
        GameManager.Instance.skillCooldown7 = GameManager.Instance.getMaxSkillCooldownTime(7);
    }

    /// <summary>
    /// Deadly Strikes, like Prosper, only sets its active and cooldown timers here.
    /// </summary>
    public void useSkillDeadlyStrikes()
    {
        SoundManager.Instance.playPowerAura();

        GameManager.Instance.skillActive8 = GameManager.Instance.getMaxSkillActiveTime(8);
        GameManager.Instance.skillCooldown8 = GameManager.Instance.getMaxSkillCooldownTime(8);
    }

    /// <summary>
    /// The tower is assigned before the menu object is enabled, so it is already set when the menu
    /// becomes active.
    /// </summary>
    public void heroPackInfoButton(Tower _thisTower)
    {
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = _thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    /// <summary>
    /// Builds the offline-gold offer from seconds spent away. A per-minute rate comes from the
    /// highest-wave tier and doubles for each of the gold-drop and game-speed purchases and at
    /// waves 600 and 2500. Offline-gold cards then scale it, and without the offline perk only 240
    /// minutes count. For example, highest wave 650, both purchases, no cards: 50, 100, 200, then
    /// 400 per minute. Six hours away without the perk pays 240 × 400 = 96,000 and reports 48,000
    /// missed.
    /// </summary>
    public void doOfflineGold(int _seconds)
    {
        saveOfflineTimeAmt = _seconds;
        // Whole minutes, truncated: 179 seconds count as 2 minutes.
        int timeMinutes = (int)((_seconds) / 60f);

        int goldRate = 0;

        int wave = GameManager.Instance.statHighestWave;

        // Tiers are checked from the top and each threshold is inclusive, so wave 100 gets 20 and
        // wave 99 gets 15.
        if (wave >= 2500)
        {
            goldRate = 250;
        }
        else if (wave >= 2000)
        {
            goldRate = 200;
        }
        else if (wave >= 1500)
        {
            goldRate = 150;
        }
        else if (wave >= 1000)
        {
            goldRate = 100;
        }
        else if (wave >= 750)
        {
            goldRate = 75;
        }
        else if (wave >= 500)
        {
            goldRate = 50;
        }
        else if (wave >= 300)
        {
            goldRate = 40;
        }
        else if (wave >= 150)
        {
            goldRate = 30;
        }
        else if (wave >= 100)
        {
            goldRate = 20;
        }
        else if (wave >= 50)
        {
            goldRate = 15;
        }
        else
        {
            goldRate = 10;
        }

        if (GameManager.Instance.iap2xGoldDrop)
        {
            goldRate *= 2;
        }

        if (GameManager.Instance.iap2xGameSpeed)
        {
            goldRate *= 2;
        }

        if (GameManager.Instance.statHighestWave >= 600) { goldRate *= 2; }
        if (GameManager.Instance.statHighestWave >= 2500) { goldRate *= 2; }

        float cardMulti = 1f;
        cardMulti += (GameManager.Instance.cardOfflineGold1 * 0.05f);
        cardMulti += (GameManager.Instance.cardOfflineGold2 * 0.10f);
        cardMulti += (GameManager.Instance.cardOfflineGold3 * 0.15f);
        cardMulti += (GameManager.Instance.cardOfflineGold4 * 0.20f);
        cardMulti += (GameManager.Instance.cardOfflineGold5 * 0.25f);

        // Each card level adds 5% to 25% depending on the card. The product is truncated once, so
        // a rate of 400 with one level of the first card becomes 420.
        goldRate = (int)(goldRate * cardMulti);

        int timeMinutesToUse = timeMinutes;

        if (GameManager.Instance.iapOfflineGold == false)
        {
            if (timeMinutes > 240)
            {
                timeMinutesToUse = 240;
            }
        }

        TimeSpan time = TimeSpan.FromSeconds(saveOfflineTimeAmt);
        // The full time away is shown even when fewer minutes are paid.
        offGoldNoIapTimeText.text = string.Format("{0:D1}d {1:D1}h {2:D1}m", time.Days, time.Hours, time.Minutes);
        offGoldYesIapTimeText.text = offGoldNoIapTimeText.text;

        saveOfflineGoldAmt = (goldRate * timeMinutesToUse);
        offGoldNoIapGoldText.text = "+" + convertNumberFormat(saveOfflineGoldAmt.ToString("0")) + " Gold";
        offGoldYesIapGoldText.text = offGoldNoIapGoldText.text;

        // The missed amount is the minutes beyond 240 times the final rate; it only appears in the
        // no-perk panel's text.
        if (timeMinutes > 240)
        {
            int lostTimeGold = (timeMinutes - 240) * goldRate;

            offGoldNoIapDescText.text = "* Without the Offline Gold Perk, you are limited to collecting a maximum of 4 hours worth of offline progress, and are missing out on an extra <color=blue>+" + convertNumberFormat(lostTimeGold.ToString("0")) + "</color> gold!";
        }
        else
        {
            offGoldNoIapDescText.text = "* Without the Offline Gold Perk, you are limited to collecting a maximum of 4 hours worth of offline progress.";
        }

        // Only WebGL turns offGoldNoIapKongButton on; nothing here turns it off.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            offGoldNoIapKongButton.SetActive(true);
        }

        // Exactly one of the two offer panels is shown, chosen by the perk.
        if (GameManager.Instance.iapOfflineGold == false)
        {
            offGoldNoIap.SetActive(true);
            offGoldYesIap.SetActive(false);
        }
        else
        {
            offGoldNoIap.SetActive(false);
            offGoldYesIap.SetActive(true);
        }
    }

    /// <summary>
    /// Pays the amount computed in doOfflineGold, adds it to statGoldEarned and closes both offer
    /// panels.
    /// </summary>
    public void clickedOfflineCollectButton()
    {
        GameManager.Instance.resGold += saveOfflineGoldAmt;
        updateResourcePanel();

        GameManager.Instance.statGoldEarned += saveOfflineGoldAmt;

        offGoldNoIap.SetActive(false);
        offGoldYesIap.SetActive(false);
    }

    /// <summary>
    /// Rolls a reward, sizes it and fills the ad panel. Players who have spent 10 or more, or
    /// bought skip-ads, wait 300 seconds for the next offer; others wait 180. With skip-ads the
    /// video step is skipped: the ad counts as watched at once and the collect button is shown.
    /// </summary>
    public void clickedVideoAdButton()
    {
        if (DataManager.Instance.onTutNum == 3) { return; }

        videoAdButton.SetActive(false);
        videoAdPanel.SetActive(true);

        if (GameManager.Instance.statMoneySpent >= 10 || GameManager.Instance.iapSkipAds)
        {
            videoAdTimer = 300f;
        }
        else
        {
            videoAdTimer = 180f;
        }

        int typeMax = 5;

        if (GameManager.Instance.iap2xGameSpeed == false)
        {
            // no permanent 2x speed, so the 2x speed reward can be rolled too
            typeMax = 6;
        }

        // The integer overload of Range excludes its upper bound, so the roll is 0 to 4, or 0 to 5
        // when the 2x-speed reward is possible.
        videoAdRewardNum = UnityEngine.Random.Range(0, typeMax);

        Sprite useSprite = null;
        string descText = "";

        // 0 = damage, 1 = gold, 2 = direct gold, 3 = bp, 4 = gems || NO IAP REWARD: 5 = 2x speed
        if (videoAdRewardNum == 0)
        {
            useSprite = dmgSprite;

            // Boost rewards last 120 seconds, or 240 with the ad-reward purchase.
            videoAdRewardAmt = 60 * 2;

            if (GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            descText = "2x damage\nfor " + videoAdRewardAmt + " seconds";
        }
        else if (videoAdRewardNum == 1)
        {
            useSprite = goldSprite;

            videoAdRewardAmt = 60 * 2;

            if (GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            descText = "2x gold drop\nfor " + videoAdRewardAmt + " seconds";
        }
        else if (videoAdRewardNum == 2)
        {
            useSprite = goldSprite;

            // Four gold per highest wave, kept between 250 and 5000 before the doublings. Wave
            // 1500 gives 6000, capped to 5000, then ×2 at 500 and ×2 at 1000, for 20,000 without
            // purchases.
            videoAdRewardAmt = GameManager.Instance.statHighestWave * 4;

            if (videoAdRewardAmt < 250)
            {
                videoAdRewardAmt = 250;
            }
            else if (videoAdRewardAmt > 5000)
            {
                videoAdRewardAmt = 5000;
            }

            if(GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.iap2xGoldDrop)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.iap2xGameSpeed)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.statHighestWave >= 500) { videoAdRewardAmt *= 2; }
            if (GameManager.Instance.statHighestWave >= 1000) { videoAdRewardAmt *= 2; }
            if (GameManager.Instance.statHighestWave >= 2500) { videoAdRewardAmt *= 2; }

            descText = "+" + convertNumberFormat(videoAdRewardAmt.ToString("0")) + " gold";
        }
        else if (videoAdRewardNum == 3)
        {
            useSprite = bpSprite;

            videoAdRewardAmt = 10;

            if (GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.iap2xGameSpeed)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.statHighestWave >= 500) { videoAdRewardAmt *= 2; }
            if (GameManager.Instance.statHighestWave >= 1000) { videoAdRewardAmt *= 2; }
            // At wave 2500 the blueprint and gem rewards triple rather than double: 10, then 20,
            // 40 and 120 without purchases.
            if (GameManager.Instance.statHighestWave >= 2500) { videoAdRewardAmt *= 3; }

            descText = "+" + videoAdRewardAmt + " blueprints";
        }
        else if (videoAdRewardNum == 4)
        {
            useSprite = gemSprite;

            videoAdRewardAmt = 10;

            if (GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.iap2xGameSpeed)
            {
                videoAdRewardAmt *= 2;
            }

            if (GameManager.Instance.statHighestWave >= 500) { videoAdRewardAmt *= 2; }
            if (GameManager.Instance.statHighestWave >= 1000) { videoAdRewardAmt *= 2; }
            if (GameManager.Instance.statHighestWave >= 2500) { videoAdRewardAmt *= 3; }

            descText = "+" + videoAdRewardAmt + " gems";
        }
        else if (videoAdRewardNum == 5)
        {
            useSprite = speedSprite;

            videoAdRewardAmt = 60 * 2;

            if (GameManager.Instance.iap2xAdRewards)
            {
                videoAdRewardAmt *= 2;
            }

            descText = "2x game speed\nfor " + videoAdRewardAmt.ToString("0") + " seconds";
        }

        videoAdIcon1.sprite = useSprite;
        videoAdIcon2.sprite = useSprite;
        videoAdIcon3.sprite = useSprite;
        videoAdIcon4.sprite = useSprite;
        videoAdRewardText.text = descText;

        // Without skip-ads the player still has to watch; the exit button stays available and the
        // milestone bar shows progress without counting anything yet.
        if (GameManager.Instance.iapSkipAds == false)
        {
            videoAdExitButton.SetActive(true);
            videoAdDesc.text = "Watch a short 15-30 second video ad for this awesome reward?";
            videoAdWatchButton.SetActive(true);
            videoAdCollectButton.SetActive(false);

            // Progress through the current block of five ads: with 3 counted, the text reads 3 / 5
            // and the slider sits at 0.6.
            int progress = GameManager.Instance.adsWatched % 5;
            adMilestoneNo.SetActive(true);
            adMilestoneYes.SetActive(false);
            adMilestoneNoProgressText.text = progress + " / 5 ads";
            adMilestoneNoSlider.value = (progress / 5f);
        }
        else
        {
            videoAdExitButton.SetActive(false);
            videoAdDesc.text = "Enjoy your reward!";
            videoAdWatchButton.SetActive(false);
            videoAdCollectButton.SetActive(true);

            // The skipped ad is counted as watched here; every fifth one adds a milestone.
            GameManager.Instance.adsWatched++;

            int progress = GameManager.Instance.adsWatched % 5;
            if (progress == 0)
            {
                GameManager.Instance.adMilestones++;
                adMilestoneNo.SetActive(false);
                adMilestoneYes.SetActive(true);
            }
            else
            {
                adMilestoneNo.SetActive(true);
                adMilestoneYes.SetActive(false);
                adMilestoneNoProgressText.text = progress + " / 5 ads";
                adMilestoneNoSlider.value = (progress / 5f);
            }
        }

        // Each milestone is shown as +10% damage, so 3 milestones read +30%.
        int totalBonus = GameManager.Instance.adMilestones * 10;
        videoAdTotalBonusText.text = "Current Total Bonus: <color=blue>+" + totalBonus.ToString("n0") + "% Dmg</color>";
    }

    /// <summary>
    /// Does nothing when no rewarded video is ready; the panel stays open with the watch button.
    /// </summary>
    public void clickedWatchAdButton()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            isWatchingAd = true;
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Callback for the reward video. Whatever ShowResult arrives, it unpauses the game, swaps
    /// watch for collect and advances the five-ad milestone count. The reward itself waits for
    /// clickedCollectVideoAdButton.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        // Video was closed... regardless of result, just apply reward

        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("ad_provider", "UnityAds");
        AppsFlyer.trackRichEvent("ad_watched", eventValues);

        isWatchingAd = false;
        videoAdExitButton.SetActive(false);
        videoAdDesc.text = "Enjoy your reward!";
        videoAdWatchButton.SetActive(false);
        videoAdCollectButton.SetActive(true);

        GameManager.Instance.adsWatched++;

        int progress = GameManager.Instance.adsWatched % 5;
        if (progress == 0)
        {
            GameManager.Instance.adMilestones++;
            adMilestoneNo.SetActive(false);
            adMilestoneYes.SetActive(true);
        }
        else
        {
            adMilestoneNo.SetActive(true);
            adMilestoneYes.SetActive(false);
            adMilestoneNoProgressText.text = progress + " / 5 ads";
            adMilestoneNoSlider.value = (progress / 5f);
        }

        int totalBonus = GameManager.Instance.adMilestones * 10;
        videoAdTotalBonusText.text = "Current Total Bonus: <color=blue>+" + totalBonus.ToString("n0") + "% Dmg</color>";
    }

    /// <summary>
    /// Pays the rolled reward. Boost rewards add to any time left and show an icon placed down from
    /// y −120, 80 lower for the pack or IAP-ad button row and for each other boost icon already
    /// visible. With a pack button and the gold icon showing, the damage icon goes to −280.
    /// </summary>
    public void clickedCollectVideoAdButton()
    {
        videoAdPanel.SetActive(false);
        SoundManager.Instance.playReward();

        if (videoAdRewardNum == 0)
        {
            videoAdDmgBoostTimer += videoAdRewardAmt;

            float iconYVal = -120f;
            if (packStarterButton.activeSelf == true || packProButton.activeSelf == true || packEpicButton.activeSelf == true || iapAdButton.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdGoldIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdSpeedIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }

            videoAdDmgIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, iconYVal);
            videoAdDmgIcon.SetActive(true);
        }
        else if (videoAdRewardNum == 1)
        {
            videoAdGoldBoostTimer += videoAdRewardAmt;

            float iconYVal = -120f;
            if (packStarterButton.activeSelf == true || packProButton.activeSelf == true || packEpicButton.activeSelf == true || iapAdButton.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdDmgIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdSpeedIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }

            videoAdGoldIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, iconYVal);
            videoAdGoldIcon.SetActive(true);
        }
        else if (videoAdRewardNum == 2)
        {
            GameManager.Instance.resGold += videoAdRewardAmt;
            GameManager.Instance.statGoldEarned += videoAdRewardAmt;
        }
        else if (videoAdRewardNum == 3)
        {
            GameManager.Instance.resBps += videoAdRewardAmt;
            GameManager.Instance.statBpsEarned += videoAdRewardAmt;
        }
        else if (videoAdRewardNum == 4)
        {
            GameManager.Instance.resGems += videoAdRewardAmt;
            GameManager.Instance.statGemsEarned += videoAdRewardAmt;
        }
        else if (videoAdRewardNum == 5)
        {
            // Temporary double speed: the seconds go into iap2xSpeedTemp and the speed setting is
            // set to 2.
            GameManager.Instance.iap2xSpeedTemp += videoAdRewardAmt;
            GameManager.Instance.settings2xSpeed = 2f;

            float iconYVal = -120f;
            if (packStarterButton.activeSelf == true || packProButton.activeSelf == true || packEpicButton.activeSelf == true || iapAdButton.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdDmgIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }
            if (videoAdGoldIcon.activeSelf == true)
            {
                iconYVal -= 80f;
            }

            videoAdSpeedIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, iconYVal);
            videoAdSpeedIcon.SetActive(true);
        }

        updateResourcePanel();
    }

    /// <summary>
    /// Shows today's daily reward. The streak resets to 1 once more than a full day has passed
    /// since the unlock time: 34 hours after an unlock at midnight is 1 day and resets it, while 23
    /// hours keeps it. Rewards use at most 10 days of streak.
    /// </summary>
    public void clickedDailyPlayButton()
    {
        if (DataManager.Instance.onTutNum == 3) { return; }

        dailyPlayPanel.SetActive(true);

        // dailyPlayNextTime is the string written by clickedDailyPlayCollect with
        // DateTime.ToString, parsed back here with the current culture.
        DateTime nextUnlockTime = Convert.ToDateTime(GameManager.Instance.dailyPlayNextTime);
        TimeSpan span = GameManager.Instance.currTime - nextUnlockTime;

        if (span.Days > 0)
        {
            GameManager.Instance.dailyPlayConsecDays = 1;
        }

        dailyPlayConsecDaysText.text = "Consecutive days played: " + GameManager.Instance.dailyPlayConsecDays;

        int days = GameManager.Instance.dailyPlayConsecDays;
        if (days > 10)
        {
            days = 10;
        }

        // The bonuses multiply for each condition met. This block is repeated in
        // clickedDailyPlayCollect, and the two must stay identical, or the panel shows a different
        // amount than is paid. Wave 1200 with the speed purchase: gold 2 × 2 × 3 = 12 and main 2 ×
        // 2 × 2 = 8; at 10 days that is 30,000 gold, 800 blueprints and 800 gems.
        int goldBonus = 1;
        int mainBonus = 1;

        if (GameManager.Instance.iap2xGameSpeed == true)
        {
            goldBonus *= 2;
            mainBonus *= 2;
        }
        if (GameManager.Instance.iap2xGoldDrop == true) { goldBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 500) { goldBonus *= 2; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 1000) { goldBonus *= 3; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 2500) { goldBonus *= 3; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 3500) { goldBonus *= 3; mainBonus *= 2; }

        double gold = 250 * days * goldBonus;

        dailyPlayGoldText.text = "+" + convertNumberFormat(gold.ToString("0")) + " Gold";
        dailyPlayBpText.text = "+" + (10 * days * mainBonus).ToString("n0") + " Blueprints";
        dailyPlayGemText.text = "+" + (10 * days * mainBonus).ToString("n0") + " Gems";
    }

    /// <summary>
    /// Pays the daily reward and moves the unlock to midnight of the next day. It relies on
    /// clickedDailyPlayButton having run first to reset a broken streak; the streak grows by one
    /// after payment.
    /// </summary>
    public void clickedDailyPlayCollect()
    {
        GameManager.Instance.dailyPlayNextTime = GameManager.Instance.currTime.AddDays(1.0).Date.ToString();

        SoundManager.Instance.playReward();

        dailyPlayButton.SetActive(false);
        dailyPlayPanel.SetActive(false);

        int days = GameManager.Instance.dailyPlayConsecDays;
        if (days > 10)
        {
            days = 10;
        }

        int goldBonus = 1;
        int mainBonus = 1;

        if (GameManager.Instance.iap2xGameSpeed == true)
        {
            goldBonus *= 2;
            mainBonus *= 2;
        }
        if (GameManager.Instance.iap2xGoldDrop == true) { goldBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 500) { goldBonus *= 2; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 1000) { goldBonus *= 3; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 2500) { goldBonus *= 3; mainBonus *= 2; }
        if (GameManager.Instance.statHighestWave >= 3500) { goldBonus *= 3; mainBonus *= 2; }

        GameManager.Instance.resGold += 250 * days * goldBonus;
        GameManager.Instance.resBps += 10 * days * mainBonus;
        GameManager.Instance.resGems += 10 * days * mainBonus;
        updateResourcePanel();

        GameManager.Instance.dailyPlayConsecDays++;
    }

    /// <summary>
    /// Only available once the tutorial is done (99). Statuses 1 to 3 open the tournament panel, 4
    /// the not-joined panel with a countdown, and 5 the not-connected panel; 0 or any other value
    /// leaves all four closed.
    /// </summary>
    public void clickedTournButton()
    {
        if (DataManager.Instance.onTutNum < 99) { return; }

        tournPanel.SetActive(false);
        tournNaPanel.SetActive(false);
        tournNaConnectedPanel.SetActive(false);
        tournNaNotConnectedPanel.SetActive(false);

        if (GameManager.Instance.tournStatus == 0)                  // n/a
        {
        }
        else if (GameManager.Instance.tournStatus == 1)               // Time to join
        {
            tournPanel.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 2)               // Organizing
        {
            tournPanel.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 3)               // Starting Soon
        {
            tournPanel.SetActive(true);
        }
        else if (GameManager.Instance.tournStatus == 4)               // Connected, but didnt join
        {
            tournNaPanel.SetActive(true);
            tournNaConnectedPanel.SetActive(true);

            int daysUntilTarget = 0;

            // DayOfWeek runs from Sunday 0 to Saturday 6, and the target is midnight of the chosen
            // day. For example, Monday 15:30 counts to Wednesday 00:00, which shows 1d 8h 30m.
            if ((int)GameManager.Instance.currTime.DayOfWeek < (int)DayOfWeek.Wednesday)
            {
                // early in the week: days left until Wednesday
                daysUntilTarget = ((int)DayOfWeek.Wednesday) - ((int)GameManager.Instance.currTime.DayOfWeek);
            }
            else if ((int)GameManager.Instance.currTime.DayOfWeek < 7)
            {
                // late in the week: days left until the next Sunday
                daysUntilTarget = 7 - ((int)GameManager.Instance.currTime.DayOfWeek);
            }

            DateTime futureDateSimple = GameManager.Instance.currTime.AddDays(daysUntilTarget).Date;
            // Truncated to whole seconds before formatting.
            TimeSpan diff = TimeSpan.FromSeconds((int)(futureDateSimple - GameManager.Instance.currTime).TotalSeconds);

            tournNaTimeText.text = string.Format("{0:D1}d {1:D1}h {2:D1}m", diff.Days, diff.Hours, diff.Minutes);
        }
        else if (GameManager.Instance.tournStatus == 5)               // not connected
        {
            tournNaPanel.SetActive(true);
            tournNaNotConnectedPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Status 0 keeps the panel closed. Otherwise every section is hidden first; then 1 shows the
    /// wave notice, 3 shows the boss with its HP bar and either spawns left or a buy offer, and 4
    /// shows the not-connected notice. Any other status opens an empty panel.
    /// </summary>
    public void clickedBountyButton()
    {
        if (GameManager.Instance.bountyStatus == 0)                 // n/a
        {
            return;
        }

        bountyPanel.SetActive(true);
        bountyNotHighEnoughWave.SetActive(false);
        bountyReadyToPlay.SetActive(false);
        bountyReadyToPlaySpawnsRem.SetActive(false);
        bountyReadyToPlaySpawnsRemNo.SetActive(false);
        bountyReadyToPlaySpawnCover.SetActive(false);
        bountyReadyToPlayActiveCover.SetActive(false);
        bountyNotConnected.SetActive(false);

        if (GameManager.Instance.bountyStatus == 1)               // not high enough wave
        {
            bountyNotHighEnoughWave.SetActive(true);
        }
        else if (GameManager.Instance.bountyStatus == 3)
        {
            bountyReadyToPlay.SetActive(true);
            bountyBossNameText.text = GameManager.Instance.getBountyName();
            bountyBossSkillText.text = GameManager.Instance.getBountySkillText();

            double currHp = GameManager.Instance.bountyCurrHp;
            double maxHp = GameManager.Instance.bountyMaxHp;
            // The bar is current HP over max HP, so half-damaged reads 0.5.
            bountyBossSlider.value = (float)(currHp / maxHp);
            bountyBossHpText.text = convertNumberFormat(currHp.ToString("0")) + " / " + convertNumberFormat(maxHp.ToString("0")) + " HP";

            if (GameManager.Instance.bountySpawns > 0)
            {

                bountyReadyToPlaySpawnsRem.SetActive(true);
                spawnsRemText.text = "Spawns Remaining: " + GameManager.Instance.bountySpawns;

                // While a bounty boss is on the field, a cover blocks a second spawn.
                if (GameManager.Instance.bountyIsSpawned == true)
                {
                    bountyReadyToPlayActiveCover.SetActive(true);
                }
            }
            else
            {
                bountyReadyToPlaySpawnsRemNo.SetActive(true);
                bountyReadyToPlaySpawnCover.SetActive(true);
                // Three more spawns cost 25 blueprints and 25 gems per wave above 400: highest
                // wave 600 costs 5000 of each. The buy button is enabled only when both balances
                // cover the price.
                bountySpawnBpCost = (GameManager.Instance.statHighestWave - 400) * 25;
                bountySpawnGemCost = (GameManager.Instance.statHighestWave - 400) * 25;
                spawnsBuyText1.text = convertNumberFormat(bountySpawnBpCost.ToString("0"));
                spawnsBuyText2.text = convertNumberFormat(bountySpawnGemCost.ToString("0"));

                if (GameManager.Instance.resBps < bountySpawnBpCost || GameManager.Instance.resGems < bountySpawnGemCost)
                {
                    spawnsBuyButton.enabled = false;
                    spawnsBuyText1.color = colorGreyDark;
                    spawnsBuyText2.color = colorGreyDark;
                }
                else
                {
                    spawnsBuyButton.enabled = true;
                    spawnsBuyText1.color = colorGreen;
                    spawnsBuyText2.color = colorGreen;
                }
            }
        }
        else if (GameManager.Instance.bountyStatus == 4)               // not connected
        {
            bountyNotConnected.SetActive(true);
        }
    }

    /// <summary>
    /// Uses one spawn and places the chosen bounty boss at the first path point, held still for 3
    /// seconds. Adding it to listCurrEnemies lets the clearing loops in continue, prestige and the
    /// challenge map remove it.
    /// </summary>
    public void clickedBountySpawn()
    {
        bountyPanel.SetActive(false);

        GameManager.Instance.bountySpawns--;
        GameManager.Instance.bountyIsSpawned = true;

        // spawn boss
        Enemy thisEnemy = Instantiate(EnemyManager.Instance.listBountyBosses[GameManager.Instance.bountyEnemy], EnemyManager.Instance.listUsePath[0].position, Quaternion.identity);
        thisEnemy.waitToMoveTimer = 3f;
        EnemyManager.Instance.listCurrEnemies.Add(thisEnemy);

        // show panel
        UIManager.Instance.bountyBossIncomingPanel.SetActive(true);

        // Saved with saveData(false), unlike the transitions, which pass true.
        DataManager.Instance.saveData(false);
    }

    /// <summary>
    /// Adds 3 spawns, charges the prices cached by the last clickedBountyButton, then redraws the
    /// panel with the new count.
    /// </summary>
    public void clickedBountyBuySpawns()
    {
        GameManager.Instance.bountySpawns += 3;
        GameManager.Instance.resBps -= bountySpawnBpCost;
        GameManager.Instance.resGems -= bountySpawnGemCost;
        updateResourcePanel();
        clickedBountyButton();
    }

    public void clickedTowerInfoButton(Tower thisTower)
    {
        TowerManager.Instance.infoTowerMenu.GetComponent<TowerInfoMenu>().thisTower = thisTower;
        TowerManager.Instance.infoTowerMenu.SetActive(true);
    }

    /// <summary>
    /// Pack offers last 3, 8 and 24 hours of played time (10800, 28800 and 86400 seconds) minus
    /// statTimePlayed. Only hours and minutes are shown, so 3600 seconds played leaves the starter
    /// pack at 2h 0m.
    /// </summary>
    public void clickedPackButton(int _packNum)
    {
        if (DataManager.Instance.onTutNum < 99) { return; }

        packPanelMain.SetActive(true);

        if (_packNum == 0)
        {
            packPanelStarter.SetActive(true);
            packPanelPro.SetActive(false);
            packPanelEpic.SetActive(false);

            TimeSpan time = TimeSpan.FromSeconds(10800 - GameManager.Instance.statTimePlayed);
            packStarterTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", time.Hours, time.Minutes);
        }
        else if (_packNum == 1)
        {
            packPanelStarter.SetActive(false);
            packPanelPro.SetActive(true);
            packPanelEpic.SetActive(false);

            TimeSpan time = TimeSpan.FromSeconds(28800 - GameManager.Instance.statTimePlayed);
            packProTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", time.Hours, time.Minutes);
        }
        else
        {
            packPanelStarter.SetActive(false);
            packPanelPro.SetActive(false);
            packPanelEpic.SetActive(true);

            TimeSpan time = TimeSpan.FromSeconds(86400 - GameManager.Instance.statTimePlayed);
            packEpicTimeText.text = string.Format("Only <color=blue>{0:D1}h {1:D1}m</color> remaining", time.Hours, time.Minutes);
        }

        // The three *KongButton objects are only turned on for WebGL; nothing here turns them off.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            packStarterKongButton.SetActive(true);
            packProKongButton.SetActive(true);
            packEpicKongButton.SetActive(true);
        }
    }

    public void clickedIapAdButton()
    {
        iapAdButton.SetActive(false);
        iapAdPanel.SetActive(true);

        // WebGL shows the iapAdPanelKong variant and every other platform the mobile one; exactly
        // one is active.
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            iapAdPanelMobile.SetActive(true);
            iapAdPanelKong.SetActive(false);
        }
        else
        {
            iapAdPanelMobile.SetActive(false);
            iapAdPanelKong.SetActive(true);
        }
    }

    public void clickedIapAdStoreButton()
    {
        iapAdPanel.SetActive(false);
        mainMenu.SetActive(true);

        // Opens the main-menu tab at index 5 of the parallel header lists.
        clickedMenuHeaderButton(mainMenuButtons[5]);
    }

    /// <summary>
    /// Play is offered only when LoginManager reports a PlayFab connection, the highest wave is 80
    /// or more, and once per calendar day, comparing only the date parts of today and the stored
    /// next date. In every other case the button is disabled and its label gives the reason.
    /// </summary>
    public void clickedOpenChallengeMapPanel()
    {
        if (DataManager.Instance.onTutNum < 99) { return; }

        challengeMapKillRecordText.text = "Most Kills in a  Round: " + GameManager.Instance.challengeMapKillRecord.ToString("n0");

        if (LoginManager.Instance.isConnectedPlayfab == true)
        {
            if (GameManager.Instance.statHighestWave >= 80)
            {
                DateTime nextPlayDate = Convert.ToDateTime(GameManager.Instance.challengeMapNextDate);

                if (GameManager.Instance.currTime.Date >= nextPlayDate.Date)
                {
                    challengeMapPlayButton.enabled = true;
                    challengeMapPlayButtonText.text = "Play!";
                    challengeMapPlayButtonText.color = colorGreen;
                }
                else
                {
                    challengeMapPlayButton.enabled = false;
                    challengeMapPlayButtonText.text = "One Play Per Day";
                    challengeMapPlayButtonText.color = colorGreyDark;
                }
            }
            else
            {
                challengeMapPlayButton.enabled = false;
                challengeMapPlayButtonText.text = "Wave 80 Req.";
                challengeMapPlayButtonText.color = colorGreyDark;
            }
        }
        else
        {
            challengeMapPlayButton.enabled = false;
            challengeMapPlayButtonText.text = "Not Connected to Server";
            challengeMapPlayButtonText.color = colorGreyDark;
        }

        challengeMapPanel.SetActive(true);
    }

    /// <summary>
    /// Starts the challenge: books the next play for tomorrow's midnight, clears every skill timer
    /// and the timer display of the first three slots, fades to white and idles the current
    /// enemies. Update calls doChallengeMap five seconds later, and that call removes those
    /// enemies.
    /// </summary>
    public void clickedPlayChallengeMap()
    {
        challengeMapPanel.SetActive(false);

        GameManager.Instance.challengeMapNextDate = GameManager.Instance.currTime.AddDays(1.0).Date.ToString();
        GameManager.Instance.checkTimes();
        GameManager.Instance.movedTower = false;

        skillFillYellow1.gameObject.SetActive(false);
        skillFillGrey1.gameObject.SetActive(false);
        skillTimeText1.gameObject.SetActive(false);
        skillButton1.enabled = true;

        skillFillYellow2.gameObject.SetActive(false);
        skillFillGrey2.gameObject.SetActive(false);
        skillTimeText2.gameObject.SetActive(false);
        skillButton2.enabled = true;

        skillFillYellow3.gameObject.SetActive(false);
        skillFillGrey3.gameObject.SetActive(false);
        skillTimeText3.gameObject.SetActive(false);
        skillButton3.enabled = true;

        // All eight skills lose their active and cooldown time, so no effect carries into the
        // challenge.
        GameManager.Instance.skillActive1 = 0;
        GameManager.Instance.skillCooldown1 = 0;
        GameManager.Instance.skillActive2 = 0;
        GameManager.Instance.skillCooldown2 = 0;
        GameManager.Instance.skillActive3 = 0;
        GameManager.Instance.skillCooldown3 = 0;
        GameManager.Instance.skillActive4 = 0;
        GameManager.Instance.skillCooldown4 = 0;
        GameManager.Instance.skillActive5 = 0;
        GameManager.Instance.skillCooldown5 = 0;
        GameManager.Instance.skillActive6 = 0;
        GameManager.Instance.skillCooldown6 = 0;
        GameManager.Instance.skillActive7 = 0;
        GameManager.Instance.skillCooldown7 = 0;
        GameManager.Instance.skillActive8 = 0;
        GameManager.Instance.skillCooldown8 = 0;

        SoundManager.Instance.playPrestige();
        prestigeWhiteBg.gameObject.SetActive(true);
        prestigeWhiteBg.canvasRenderer.SetAlpha(0.0f);
        prestigeWhiteBg.CrossFadeAlpha(1.0f, 4f, false);

        isLoadingChallengeMap = true;

        // make all enemies go idle
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            EnemyManager.Instance.listCurrEnemies[i].makeGoIdle();
        }
    }

    /// <summary>
    /// Sets up a challenge run. It clears enemies, computes one HP value for all challenge enemies
    /// from half the highest wave, and swaps to the challenge map with empty placements. It also
    /// hides the minigame icons until reallyEndChallengeMap. needNewWave is lowered, and the start
    /// button is shown so the player can raise challengeMapReadyToSpawn.
    /// </summary>
    public void doChallengeMap()
    {
        EnemyManager.Instance.challengeKills = 0;

        EnemyManager.Instance.needNewWave = false;
        isLoadingChallengeMap = false;
        isPlayingChallengeMap = true;

        // remove all enemies from field
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            GameObject thisEnemyObject = thisEnemy.gameObject;

            EnemyManager.Instance.listCurrEnemies.Remove(thisEnemy);
            Destroy(thisEnemyObject);
        }
        // A bounty boss on the field went with the rest, so the bounty can be spawned again.
        GameManager.Instance.bountyIsSpawned = false;

        // calculate enemy hp
        int wave = (int)(GameManager.Instance.statHighestWave / 2f);
        double enemyHp = 10;

        for (int i = 1; i <= wave; i++)
        {
            int level1 = (int)(i / 20f);
            int level2 = 1 + (int)(i / 50f);
            int level3 = 1 + (int)(i / 120f);
            int level4 = 1 + (2 * (int)(i / 250f));
            int level5 = 1 + (2 * (int)(i / 400f));
            int level6 = 1 + (3 * (int)(i / 750f));
            int level7 = 1 + (3 * (int)(i / 1000f));
            int level8 = 1;

            if (i >= 2000)
            {
                int wavesPast = (i - 2000);
                level8 = 2 + (2 * (int)(wavesPast / 200f));
            }

            int level9 = 1;

            if (i >= 3500)
            {
                int wavesPast = (i - 3500);
                level9 = 3 + (3 * (int)(wavesPast / 150f));
            }

            int level10 = 1;

            if (i >= 5000)
            {
                int wavesPast = (i - 5000);
                level10 = 4 + (4 * (int)(wavesPast / 100f));
            }

            int level11 = 1;

            if (i >= 10000)
            {
                int wavesPast = (i - 10000);
                level11 = 5 + (5 * (int)(wavesPast / 100f));
            }

            int level12 = 1;

            if (i >= 12500)
            {
                int wavesPast = (i - 12500);
                level12 = 6 + (6 * (int)(wavesPast / 100f));
            }

            int level13 = 1;

            if (i >= 15000)
            {
                int wavesPast = (i - 15000);
                level13 = 7 + (7 * (int)(wavesPast / 100f));
            }

            int level14 = 1;

            if (i >= 17500)
            {
                int wavesPast = (i - 17500);
                level14 = 10 + (10 * (int)(wavesPast / 100f));
            }

            // The level product is computed in float, then each wave's term is rounded to whole HP
            // before being added.
            double newHp = ((2 + ((float)level1 * level2 * level3 * level4 * level5 * level6 * level7 * level8 * level9 * level10 * level11 * level12 * level13 * level14)) * i);
            newHp = System.Math.Round(newHp, 0);

            enemyHp += newHp;
        }

        // reduce hp by cards
        float cardMulti = 1f;

        // Each level of the five challenge-HP cards removes 1% to 5% of the summed HP.
        cardMulti -= (GameManager.Instance.cardChallengeHp1 * 0.01f);
        cardMulti -= (GameManager.Instance.cardChallengeHp2 * 0.02f);
        cardMulti -= (GameManager.Instance.cardChallengeHp3 * 0.03f);
        cardMulti -= (GameManager.Instance.cardChallengeHp4 * 0.04f);
        cardMulti -= (GameManager.Instance.cardChallengeHp5 * 0.05f);

        enemyHp *= cardMulti;
        enemyHp = System.Math.Round(enemyHp, 0);

        EnemyManager.Instance.challengeEnemyHp = enemyHp;

        bossRushActive = 0;

        // Reset Towers
        TowerManager.Instance.upgradeTowerMenu.SetActive(false);
        TowerManager.Instance.activePlacement = null;
        TowerManager.Instance.activeTower = null;
        TowerManager.Instance.updateRangeCircle();

        // Change Maps
        listMaps[GameManager.Instance.onMapNum].SetActive(false);
        mapChallenge.SetActive(true);

        // Challenge slots are recorded in onPlaceNumChallenge, so each tower's onPlaceNum, its
        // normal-map slot, is kept for reallyEndChallengeMap to restore.
        TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsChallenge;
        mainCamera.transform.position = new Vector3(1f, 20f, 0f);

        // remove towers from all placements
        for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
        {
            TowerManager.Instance.listTowerPlacements[i].thisTower = null;
            TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
        }

        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            TowerManager.Instance.listTowers[i].onPlaceNumChallenge = 0;
            TowerManager.Instance.listTowers[i].transform.position = new Vector3(0f, 65f, 0f);
        }

        TowerManager.Instance.numActiveTowers = 0;

        updateWavePanel();

        GameManager.Instance.orcHordeActiveTime = 0;
        EnemyManager.Instance.orcsInPlay = 0;
        EnemyManager.Instance.challengeMapEnemyCount = 0;

        // The minigame icons stay hidden for the whole challenge run; reallyEndChallengeMap turns
        // them back on.
        bountyImage.gameObject.SetActive(false);

        tournamentImage.gameObject.SetActive(false);

        challengeMapImage.gameObject.SetActive(false);

        epicBossImage.gameObject.SetActive(false);

        orcHordeImage.gameObject.SetActive(false);

        bossRushImage.gameObject.SetActive(false);

        challengeMapStartButton.SetActive(true);

        prestigeWhiteBg.gameObject.SetActive(false);

        DataManager.Instance.saveData(true);
    }

    public void clickedChallengeMapStartButton()
    {
        challengeMapReadyToSpawn = true;
        challengeMapStartButton.SetActive(false);
    }

    /// <summary>
    /// Runs when the challenge run ends. Each kill i is worth 1 + i / 50, truncated, so 120 kills
    /// give 49 × 1 + 50 × 2 + 21 × 3 = 212 orbs. The orb cards then add 1% to 5% per level.
    /// leadChalMapKills takes this run's kills whether or not they beat the record.
    /// </summary>
    public void endChallengeMap()
    {
        isPlayingChallengeMap = false;
        challengeMapReadyToSpawn = false;

        int orbs = 0;

        for (int i = 1; i <= EnemyManager.Instance.challengeKills; i++)
        {
            orbs += 1 + (int)(i / 50f);
        }

        float cardMulti = 1f;
        cardMulti += (GameManager.Instance.cardChallengeOrbs1 * 0.01f);
        cardMulti += (GameManager.Instance.cardChallengeOrbs2 * 0.02f);
        cardMulti += (GameManager.Instance.cardChallengeOrbs3 * 0.03f);
        cardMulti += (GameManager.Instance.cardChallengeOrbs4 * 0.04f);
        cardMulti += (GameManager.Instance.cardChallengeOrbs5 * 0.05f);

        orbs = (int)(orbs * cardMulti);

        GameManager.Instance.resOrbs += orbs;
        
        GameManager.Instance.leadChalMapKills = EnemyManager.Instance.challengeKills;

        if (EnemyManager.Instance.challengeKills > GameManager.Instance.challengeMapKillRecord)
        {
            GameManager.Instance.challengeMapKillRecord = EnemyManager.Instance.challengeKills;
        }

        challengeMapDefeatPanelKillsText.text = EnemyManager.Instance.challengeKills.ToString("n0");
        challengeMapDefeatPanelRecordKillsText.text = "(Record is " + GameManager.Instance.challengeMapKillRecord.ToString("n0") + " kills)";
        challengeMapDefeatPanelRewardText.text = "+" + orbs.ToString("n0");
        challengeMapDefeatPanel.SetActive(true);

        DataManager.Instance.saveData(true);
    }

    /// <summary>
    /// Closes the result panel and fades to white; Update calls reallyEndChallengeMap five seconds
    /// later.
    /// </summary>
    public void clickedContinueChallengeMap()
    {
        challengeMapDefeatPanel.SetActive(false);

        SoundManager.Instance.playPrestige();
        prestigeWhiteBg.gameObject.SetActive(true);
        prestigeWhiteBg.canvasRenderer.SetAlpha(0.0f);
        prestigeWhiteBg.CrossFadeAlpha(1.0f, 4f, false);

        isEndingChallengeMap = true;
    }

    /// <summary>
    /// Returns from the challenge to the normal run on the same map and wave. It clears enemies and
    /// skill timers and brings back the minigame icons. It empties the challenge placements while
    /// listTowerPlacements still points to them, then switches back to the map's own list and
    /// camera and puts towers back on their onPlaceNum slots.
    /// </summary>
    public void reallyEndChallengeMap()
    {
        // remove all enemies from field
        for (int i = (EnemyManager.Instance.listCurrEnemies.Count - 1); i >= 0; i--)
        {
            Enemy thisEnemy = EnemyManager.Instance.listCurrEnemies[i];
            GameObject thisEnemyObject = thisEnemy.gameObject;

            EnemyManager.Instance.listCurrEnemies.Remove(thisEnemy);
            Destroy(thisEnemyObject);
        }

        bossRushActive = 0;

        skillFillYellow1.gameObject.SetActive(false);
        skillFillGrey1.gameObject.SetActive(false);
        skillTimeText1.gameObject.SetActive(false);
        skillButton1.enabled = true;

        skillFillYellow2.gameObject.SetActive(false);
        skillFillGrey2.gameObject.SetActive(false);
        skillTimeText2.gameObject.SetActive(false);
        skillButton2.enabled = true;

        skillFillYellow3.gameObject.SetActive(false);
        skillFillGrey3.gameObject.SetActive(false);
        skillTimeText3.gameObject.SetActive(false);
        skillButton3.enabled = true;

        GameManager.Instance.skillActive1 = 0;
        GameManager.Instance.skillCooldown1 = 0;
        GameManager.Instance.skillActive2 = 0;
        GameManager.Instance.skillCooldown2 = 0;
        GameManager.Instance.skillActive3 = 0;
        GameManager.Instance.skillCooldown3 = 0;
        GameManager.Instance.skillActive4 = 0;
        GameManager.Instance.skillCooldown4 = 0;
        GameManager.Instance.skillActive5 = 0;
        GameManager.Instance.skillCooldown5 = 0;
        GameManager.Instance.skillActive6 = 0;
        GameManager.Instance.skillCooldown6 = 0;
        GameManager.Instance.skillActive7 = 0;
        GameManager.Instance.skillCooldown7 = 0;
        GameManager.Instance.skillActive8 = 0;
        GameManager.Instance.skillCooldown8 = 0;

        bountyImage.gameObject.SetActive(true);

        tournamentImage.gameObject.SetActive(true);

        challengeMapImage.gameObject.SetActive(true);

        epicBossImage.gameObject.SetActive(true);

        orcHordeImage.gameObject.SetActive(true);

        bossRushImage.gameObject.SetActive(true);

        // Reset Towers
        TowerManager.Instance.upgradeTowerMenu.SetActive(false);
        TowerManager.Instance.activePlacement = null;
        TowerManager.Instance.activeTower = null;
        TowerManager.Instance.updateRangeCircle();

        // remove towers from all placements
        for (int i = 0; i < TowerManager.Instance.listTowerPlacements.Count; i++)
        {
            TowerManager.Instance.listTowerPlacements[i].thisTower = null;
            TowerManager.Instance.listTowerPlacements[i].updatePlacementObject();
        }

        // reset towers
        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            // Only the challenge slot number is reset; onPlaceNum is kept for the restore below.
            TowerManager.Instance.listTowers[i].onPlaceNumChallenge = 0;
            TowerManager.Instance.listTowers[i].transform.position = new Vector3(0f, 65f, 0f);
        }

        // Change Maps
        mapChallenge.SetActive(false);
        // The normal map comes back at the same onMapNum, since the challenge never changed it.
        listMaps[GameManager.Instance.onMapNum].SetActive(true);

        // Set new list for towerplacements
        if (GameManager.Instance.onMapNum == 0)          // dungeon
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDungeon;
            mainCamera.transform.position = new Vector3(0f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 1)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsIslands;
            mainCamera.transform.position = new Vector3(-9f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 2)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsTemple;
            mainCamera.transform.position = new Vector3(-5f, 20f, 3f);
        }
        else if (GameManager.Instance.onMapNum == 3)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsUndead;
            mainCamera.transform.position = new Vector3(-1f, 20f, 4f);
        }
        else if (GameManager.Instance.onMapNum == 4)
        {
            TowerManager.Instance.listTowerPlacements = TowerManager.Instance.listPlacementsDesert;
            mainCamera.transform.position = new Vector3(-4f, 20f, -2f);
        }

        // Towers return to the spots stored in onPlaceNum, which is 1-based, hence the - 1 when
        // indexing placements. numActiveTowers is rebuilt from zero.
        TowerManager.Instance.numActiveTowers = 0;
        for (int i = 0; i < TowerManager.Instance.listTowers.Count; i++)
        {
            Tower thisTower = TowerManager.Instance.listTowers[i];

            if (thisTower.onPlaceNum > 0)
            {
                thisTower.transform.position = TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].gameObject.transform.position;
                TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].thisTower = thisTower;
                TowerManager.Instance.listTowerPlacements[(thisTower.onPlaceNum) - 1].updatePlacementObject();
                TowerManager.Instance.numActiveTowers++;
            }
        }

        updateWavePanel();

        updateBossRushButton();

        isEndingChallengeMap = false;
        prestigeWhiteBg.gameObject.SetActive(false);

        EnemyManager.Instance.needNewWave = true;
    }

    public void clickedOpenBossRushPanel()
    {
        if (DataManager.Instance.onTutNum < 99) { return; }
        bossRushPanel.SetActive(true);
    }

    /// <summary>
    /// Checks in this order: an active horde first, then a ready cooldown (0 or less), otherwise a
    /// minutes-and-seconds countdown, so 1080 seconds shows 18m 0s.
    /// </summary>
    public void clickedOpenOrcHordePanel()
    {
        if (DataManager.Instance.onTutNum < 99) { return; }

        orcHordePanel.SetActive(true);

        orcHordeKillsText.text = "Orc Horde Kills: " + GameManager.Instance.statOrcHordeKills.ToString("n0");

        if (GameManager.Instance.orcHordeActiveTime > 0)
        {
            orcHordePlayButton.enabled = false;
            orcHordePlayButtonText.text = "Active";
            orcHordePlayButtonText.color = Color.green;
        }
        else if (GameManager.Instance.orcHordeNextTime <= 0)
        {
            orcHordePlayButton.enabled = true;
            orcHordePlayButtonText.text = "Spawn Horde!";
            orcHordePlayButtonText.color = Color.yellow;
        }
        else
        {
            orcHordePlayButton.enabled = false;
            orcHordePlayButtonText.color = colorGreyDark;

            TimeSpan cooldownLeft = TimeSpan.FromSeconds(GameManager.Instance.orcHordeNextTime);
            orcHordePlayButtonText.text = "Wait... " + string.Format("{0:D1}m {1:D1}s", cooldownLeft.Minutes, cooldownLeft.Seconds);
        }
    }

    public void clickedPlayOrcHordeButton()
    {
        orcHordePanel.SetActive(false);

        // A 20-minute cooldown, cut by 2% per auraLvl12 level and truncated to whole seconds:
        // level 5 gives 1080 seconds. The horde itself runs for 30 seconds.
        float time = 60 * 20 * (1f - (GameManager.Instance.auraLvl12 * 0.02f));

        GameManager.Instance.orcHordeNextTime = (int)time;
        GameManager.Instance.orcHordeActiveTime = 30;

        orcHordeImage.color = colorWhite;
        orcHordeText.color = colorGreen;
        orcHordeText.text = "30s";

        Instance.orcHordeIncomingPanel.SetActive(true);
    }

    public void clickedPlayBossRushButton()
    {
        bossRushPanel.SetActive(false);

        // Each completed wave goes on to the next multiple of 5 until the target.
        bossRushActive = 5;

        updateBossRushButton();
    }

    // Artifact Button (only for new players, until you unlock 2nd destiny)
    public void checkForNewArtifact()
    {
        if (GameManager.Instance.artNextLvl > 250)
        {
            artifactButton.SetActive(false);
        }
        else
        {
            if (GameManager.Instance.statHighestWave >= GameManager.Instance.artNextLvl)
            {
                artifactButton.SetActive(true);
            }
            else
            {
                artifactButton.SetActive(false);
            }
        }
    }

    public void clickedArtifactButton()
    {
        artifactPanel.SetActive(true);
    }

    /// <summary>
    /// Expects the button's first child to carry a Text component, whose color is set along with
    /// the enabled state.
    /// </summary>
    public void updateButton(Button _button, bool _enabled, Color _color)
    {
        _button.enabled = _enabled;
        _button.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().color = _color;
    }

    /// <summary>
    /// Returns the first inactive object in the list, or null when all are active. An object only
    /// counts as taken while it is active, so it has to be activated when used, or the next call
    /// returns it again.
    /// </summary>
    public GameObject getPoolObject(List<GameObject> _poolList)
    {
        // check for open pool objects
        GameObject returnObject = null;
        for (int i = 0; i < _poolList.Count; i++)
        {
            if (_poolList[i].activeSelf == false)
            {
                returnObject = _poolList[i];
                break;
            }
        }

        return returnObject;
    }

    public void clickedExitButton(GameObject _objToHide)
    {
        _objToHide.SetActive(false);
    }

    public void clickedOpenButton(GameObject _objToOpen)
    {
        _objToOpen.SetActive(true);
    }

    public void clickedViewTermsOfUse()
    {
        Application.OpenURL("https://www.gamestudio.example/eula");
    }

    public void clickedViewPrivacyPolicy()
    {
        Application.OpenURL("https://www.gamestudio.example/privacy-policy");
    }

    /// <summary>
    /// Records acceptance in GameManager and hides the panel; nothing is saved here.
    /// </summary>
    public void clickedAcceptEULA()
    {
        GameManager.Instance.hasAcceptedEULA = true;
        eulaPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the panel for the current onTutNum and undoes the previous step's highlight where
    /// needed. Highlighted pieces move under tutParentForMovingThings, keeping world position, and
    /// go back under their stored parents in a later step. Step 10 ends the tutorial: onTutNum
    /// becomes 99, which unlocks the gated buttons and Update's ad timers, the state is saved and
    /// the minigame icons return. A step outside 1 to 10 only shows the background.
    /// </summary>
    public void doTutorial()
    {
        tutBg.SetActive(true);

        switch (DataManager.Instance.onTutNum)
        {
            // Welcome Panel
            case 1:
                tut1Panel.SetActive(true);
                tut1ArrowToMainMenu.SetActive(true);
                tut1MainMenuButton.SetParent(tutParentForMovingThings.transform, true);
                break;
            // Unlock Cells Button
            case 2:
                tut1Panel.SetActive(false);
                tut1ArrowToMainMenu.SetActive(false);
                tut1MainMenuButton.SetParent(tut1MainMenuButtonParent, true);
                tut2Panel.SetActive(true);
                tut2CellBg.SetActive(true);
                tut2UnlockCell.SetParent(tutParentForMovingThings.transform, true);
                break;
            // Close Main Menu, Unlock Cell Panel
            case 3:
                // Step 3 hides the background while the placement glow shows. openMainMenu, the
                // video-ad button and the daily-play button all refuse to act during this step.
                tutBg.SetActive(false);
                tut3Panel.SetActive(true);
                tut3PlacementGlow.SetActive(true);
                break;
            // Place melee tower here, close unlock menu
            case 4:
                tut4Panel.SetActive(true);
                tut4CellBg.SetActive(true);
                tut4HeroCell.SetParent(tutParentForMovingThings.transform, true);
                break;
            case 5:
                tut4Panel.SetActive(false);
                tut4CellBg.SetActive(false);
                tut4HeroCell.SetParent(tut4HeroCellParent, true);
                tut5Panel.SetActive(true);
                tut5UpgradePanel.SetParent(tutParentForMovingThings.transform, true);
                break;
            // Click here to place a tower!
            case 6:
                tut5Panel.SetActive(false);
                tut5UpgradePanel.SetParent(tut5UpgradePanelParent, true);
                tut6Panel.SetActive(true);
                break;

            // Well done! You’ve build an Archer Tower
            case 7:
                tut6Panel.SetActive(false);
                tut7Panel.SetActive(true);
                break;
            // Archer Towers have better range
            case 8:
                tut7Panel.SetActive(false);
                tut8Panel.SetActive(true);
                break;
            case 9:
                tut8Panel.SetActive(false);
                tut9Panel.SetActive(true);
                break;

            case 10:
                tut9Panel.SetActive(false);
                tutBg.SetActive(false);

                DataManager.Instance.onTutNum = 99;
                DataManager.Instance.saveData(true);

                bountyImage.gameObject.SetActive(true);

                tournamentImage.gameObject.SetActive(true);

                challengeMapImage.gameObject.SetActive(true);

                epicBossImage.gameObject.SetActive(true);

                orcHordeImage.gameObject.SetActive(true);

                bossRushImage.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Moves one step forward and shows it.
    /// </summary>
    public void tutContinueButton()
    {
        DataManager.Instance.onTutNum++;
        doTutorial();
    }

    /// <summary>
    /// Turns music and sound effects on or off together, based on the music flag alone, and enables
    /// or disables both audio sources. Music is restarted when it is turned back on.
    /// </summary>
    public void tutMuteButton()
    {
        if (GameManager.Instance.settingsMusic == true)
        {
            soundImage.sprite = soundOffSprite;

            GameManager.Instance.settingsMusic = false;
            GameManager.Instance.settingsSounds = false;

            MusicManager.Instance.audioSource.enabled = false;
            SoundManager.Instance.audioSource.enabled = false;
        }
        else
        {
            soundImage.sprite = soundOnSprite;

            GameManager.Instance.settingsMusic = true;
            GameManager.Instance.settingsSounds = true;

            MusicManager.Instance.audioSource.enabled = true;
            SoundManager.Instance.audioSource.enabled = true;
            MusicManager.Instance.playMusic();
        }
    }

    // Conversion for number display
    public string convertNumberFormat(string inputNumString)
    {
        double inputNum = double.Parse(inputNumString);

        // The divisor is built as a 1 followed by three zeros per step and then parsed, so it
        // always matches the digit count.
        string divisor = "1";
        int numMod = (inputNumString.Length - 1) / 3;

        for (int i = 0; i < numMod; i++)
        {
            divisor += "000";
        }

        double divisorNum = double.Parse(divisor);
        double outputNum = inputNum / divisorNum;

        string outputString = "";
        if (numMod > 0)
        {
            // n2 and n0 use the current culture's group and decimal separators.
            outputString = outputNum.ToString("n2");
        }
        else
        {
            outputString = outputNum.ToString("n0");
        }

        if (numMod != 0)
        {
            if (numMod == 1)
            {
                outputString += "K";
            }
            else if (numMod == 2)
            {
                outputString += "M";
            }
            else if (numMod == 3)
            {
                outputString += "B";
            }
            else if (numMod == 4)
            {
                outputString += "T";
            }
            else
            {
                string[] abcList = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };

                // The first letter counts blocks of 26 scales past T and the second letter is the
                // position within the block.
                int modLoopOuter = (int)((numMod - 5) / 26f);
                int modLoopInner = numMod - 5 - (modLoopOuter * 26);

                outputString += abcList[modLoopOuter];
                outputString += abcList[modLoopInner];
            }
        }

        return outputString;
    }

    /// <summary>
    /// Each frame it waits for the scene load, then runs whichever transition timer is active. A
    /// transition that fires returns at once, so the pause flag and everything after wait for the
    /// next frame. Next come gameIsPaused, the leaderboard timers and the Android back key, and
    /// only after the tutorial the ad offer and boost timers.
    /// </summary>
    void Update()
    {
        if (SceneLoadManager.Instance.gameIsLoaded == false)
        {
            return;
        }

        if (isPrestiging == true)
        {
            prestigeTimer += Time.deltaTime;

            // Five seconds: the 4-second fade plus one fully white second before the reset happens
            // behind it.
            if (prestigeTimer >= 5)
            {
                prestigeTimer = 0f;
                doPrestige();
                return;
            }
        }

        if (isContinuing == true)
        {
            continueTimer += Time.deltaTime;

            if (continueTimer >= 5)
            {
                continueTimer = 0f;
                doContinue();
                return;
            }
        }

        if (isLoadingChallengeMap == true)
        {
            loadChallengeMapTimer += Time.deltaTime;

            if (loadChallengeMapTimer >= 5)
            {
                loadChallengeMapTimer = 0f;
                doChallengeMap();
                return;
            }
        }

        if (isEndingChallengeMap == true)
        {
            endChallengeMapTimer += Time.deltaTime;

            if (endChallengeMapTimer >= 5)
            {
                endChallengeMapTimer = 0f;
                reallyEndChallengeMap();
                return;
            }
        }

        // Any blocking panel, a running ad or a transition pauses the game. Panels not listed,
        // such as daily play, bounty or the video-ad panel, leave it running.
        if (mainMenu.activeSelf == true || TowerManager.Instance.buildTowerMenu.activeSelf == true || TowerManager.Instance.infoTowerMenu.activeSelf == true  ||
            defeatPanel.activeSelf == true || defeatNewPlayerPanel.activeSelf == true || artifactPanel.activeSelf == true || packPanelMain.activeSelf == true || isWatchingAd == true || 
            tournPanel.activeSelf == true || isPrestiging == true || isContinuing == true || isLoadingChallengeMap == true || isEndingChallengeMap == true ||
            challengeMapDefeatPanel.activeSelf == true || forceUpdatePanel.activeSelf == true)
        {
            gameIsPaused = true;
        }
        else
        {
            gameIsPaused = false;
        }

        updateLeaderboardTimer += Time.deltaTime;
        updateTournLeaderboardTimer += Time.deltaTime;

        // android back button
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, Escape is the back button: it closes the main menu if that is open, and
            // otherwise quits the app.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if(mainMenu.activeSelf == true)
                {
                    clickedExitButton(mainMenu);
                }
                else
                {
                    Application.Quit();
                }
            }
        }

        // Everything below waits until the tutorial is finished.
        if (DataManager.Instance.onTutNum < 99)
        {
            return;
        }

        // Counts only after 300 seconds of total play. When the timer runs out, the button appears
        // if a video is ready; otherwise it tries again in 60 seconds. Once the button is shown,
        // the timer stays at or below 0 until clickedVideoAdButton sets it again.
        if (videoAdTimer > 0 && GameManager.Instance.statTimePlayed >= 300)
        {
            videoAdTimer -= Time.deltaTime;

            if (videoAdTimer <= 0)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    videoAdButton.SetActive(true);
                }
                else
                {
                    videoAdTimer = 60;
                }
            }
        }

        // Boost timers keep running while the game is paused, and stop only during the tutorial
        // because of the return above.
        if (videoAdDmgBoostTimer > 0)
        {
            videoAdDmgBoostTimer -= Time.deltaTime;
            if (videoAdDmgBoostTimer <= 0f)
            {
                videoAdDmgIcon.SetActive(false);
            }
        }

        if (videoAdGoldBoostTimer > 0)
        {
            videoAdGoldBoostTimer -= Time.deltaTime;
            if (videoAdGoldBoostTimer <= 0f)
            {
                videoAdGoldIcon.SetActive(false);
            }
        }
    }
}
