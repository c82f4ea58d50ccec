/*
 * Checks the game's start-up paths end to end, each test booting a fresh run through TestGame and
 * advancing frames until a scene or flag is reached. Assertions read live singletons such as
 * LoginManager, GameManager and TowerManager, and also the server store, which TestGame.Store
 * parses from its JSON file. Save tests quit and then restart while keeping the store and
 * PlayerPrefs. Tests run one at a time because they share static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Sign-in, intro, game scene load, save and load, server time, leaderboards, gift.</summary>
public class StartupTests
{
    [Fact]
    public void NewPlayerSignsInAndGoesThroughTheIntro()
    {
        TestGame.Start();
        TestGame.RunUntil(() => Engine.activeScene == "IntroScene");
        Assert.True(LoginManager.Instance.isConnectedPlayfab);
        Assert.True(LoginManager.Instance.newAccount);
        // The display name stored on the first account matches the name in TestGame's default
        // "1|Player" user.
        Assert.Equal("Player", (string)TestGame.Store()["Accounts"][0]["DisplayName"]);
        TestGame.RunUntil(() => Engine.activeScene == "GameScene" && SceneLoadManager.Instance.gameIsLoaded);
        // A new player starts the tutorial at its first step.
        Assert.Equal(1, DataManager.Instance.onTutNum);
        Assert.True(UIManager.Instance.tut1Panel.activeSelf);
    }

    [Fact]
    public void GuestSignsInThroughTheRegistrationBox()
    {
        TestGame.Start("0|Guest");
        TestGame.RunUntil(() => LoginManager.Instance != null && LoginManager.Instance.kongGuestPanel.activeSelf);
        // One second of play with the box open shows that the game does not sign in by itself
        // before the button is clicked.
        TestGame.Run(1f);
        Assert.False(LoginManager.Instance.isConnectedPlayfab);
        LoginManager.Instance.loginKongButton();
        TestGame.RunUntil(() => LoginManager.Instance.isConnectedPlayfab);
        Assert.Equal("Player", LoginManager.Instance.KongregateUsername);
        Assert.False(LoginManager.Instance.kongGuestPanel.activeSelf);
    }

    [Fact]
    public void FailedLoginShowsTheServerPanelOnTheWebAndPlaysOfflineElsewhere()
    {
        TestGame.Reset();
        // A store file that is not JSON makes every server call answered from it fail, so sign-in
        // cannot succeed.
        File.WriteAllText(PlayFab.PlayFabStore.FilePath, "not a store");
        Scenes.Start();
        TestGame.RunUntil(() => LoginManager.Instance.playfabPanel.activeSelf);
        // On the web, a failed login stops on the Boot scene with the server panel showing.
        Assert.Equal("Boot", Engine.activeScene);

        // Elsewhere the test email login has no account, and the game loads the local save.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
        // Restart keeps the broken store. The finally block clears the platform variable even if
        // Restart throws, so the next test does not inherit it.
        try { TestGame.Restart(); }
        finally { Environment.SetEnvironmentVariable("UNITY_PLATFORM", null); }
        TestGame.RunUntil(() => Engine.activeScene == "IntroScene");
        Assert.False(LoginManager.Instance.isConnectedPlayfab);
        // Application.platform is static and is set back to WebGLPlayer, the platform the first
        // part of this test ran under.
        Application.platform = RuntimePlatform.WebGLPlayer;
    }

    [Fact]
    public void IntroSkipLoadsTheGameAndSoundButtonMutes()
    {
        TestGame.Start();
        TestGame.RunUntil(() => Engine.activeScene == "IntroScene");
        IntroSceneManager intro = GameObject.Find("Intro Scene Manager").GetComponent<IntroSceneManager>();
        intro.clickedSoundButton();
        // Each click toggles the volume between 0 and 1.
        Assert.Equal(0f, intro.audioSource.volume);
        intro.clickedSoundButton();
        Assert.Equal(1f, intro.audioSource.volume);
        intro.clickedSkipButton();
        // Skipping must reach GameScene within 2 seconds of game time, instead of RunUntil's
        // default of 120.
        TestGame.RunUntil(() => Engine.activeScene == "GameScene", 2f);
    }

    [Fact]
    public void GameSceneLoadShowsTheHudAndLoadsEveryTower()
    {
        TestGame.StartInGame();
        Assert.Equal(51, TowerManager.Instance.listTowers.Count);
        Assert.All(TowerManager.Instance.listTowers, t => Assert.NotNull(t.subClass));
        Assert.Equal("Wave " + GameManager.Instance.onWaveNum, UIManager.Instance.waveNumText.text);
        // The HUD shows gold with "n0" group separators. For example, 1234 appears as "1,234"
        // under a culture that groups with commas.
        Assert.Equal(GameManager.Instance.resGold.ToString("n0"), UIManager.Instance.resGoldText.text);
    }

    [Fact]
    public void SaveThenFreshStartLoadsTheSameGame()
    {
        TestGame.StartPlaying();
        GameManager.Instance.onWaveNum = 7;
        GameManager.Instance.resGold = 1234;
        GameManager.Instance.onMapNum = 2;
        Tower tower = TowerManager.Instance.listTowers[0];
        tower.onPlaceNum = 2;
        Engine.Quit();
        // One second of frames lets the save that Quit starts reach the store before it is read.
        TestGame.Run(1f);
        Assert.NotNull((string)TestGame.Store()["Accounts"][0]["UserData"]["UserData"]["Value"]);

        // A saved player skips the intro.
        TestGame.RestartInGame();
        Assert.Equal(7, GameManager.Instance.onWaveNum);
        Assert.Equal(1234, GameManager.Instance.resGold);
        // With onMapNum set to 2, only map 2 is active after loading.
        Assert.True(UIManager.Instance.listMaps[2].activeSelf);
        Assert.False(UIManager.Instance.listMaps[0].activeSelf);
        Assert.Same(TowerManager.Instance.listPlacementsTemple, TowerManager.Instance.listTowerPlacements);
        // onPlaceNum is 1-based, so place 2 is index 1, matching TestGame.Build's placeNum - 1.
        Assert.Same(TowerManager.Instance.listTowers[0], TowerManager.Instance.listTowerPlacements[1].thisTower);
        Assert.Equal(1, TowerManager.Instance.numActiveTowers);
    }

    [Fact]
    public void AutoBanStopsTheServerAndTheLeaderboardUpload()
    {
        TestGame.StartPlaying();
        // 90000 gems together with checkTimes triggers the auto-ban, which also drops the server
        // connection.
        GameManager.Instance.resGems = 90000;
        GameManager.Instance.leadTotalWaves = 5;
        GameManager.Instance.checkTimes();
        Assert.True(GameManager.Instance.isAutoBanned);
        Assert.False(LoginManager.Instance.isConnectedPlayfab);
        GameManager.Instance.updateLeaderboards();
        TestGame.Run(1f);
        // The upload after the ban must not write the 5 waves to the store.
        Assert.NotEqual(5, (int)TestGame.Store()["Accounts"][0]["Statistics"]["Total Waves"]);
    }

    [Fact]
    public void LeaderboardUploadPutsTheStatisticsOnTheServer()
    {
        TestGame.StartPlaying();
        GameManager.Instance.leadHighestWave = 12;
        GameManager.Instance.leadTotalWaves = 5;
        GameManager.Instance.updateLeaderboards();
        TestGame.Run(1f);
        Assert.Equal(12, (int)TestGame.Store()["Accounts"][0]["Statistics"]["Highest Wave"]);
        // A successful upload resets the local leadTotalWaves to 0.
        Assert.Equal(0, GameManager.Instance.leadTotalWaves);
        GameManager.Instance.leadHighestWave = 10;
        GameManager.Instance.leadTotalWaves = 4;
        GameManager.Instance.updateLeaderboards();
        TestGame.Run(1f);
        // Total Waves adds the uploads together (5 + 4 = 9). Highest Wave takes the last value
        // sent, so 10 replaces 12.
        Assert.Equal(9, (int)TestGame.Store()["Accounts"][0]["Statistics"]["Total Waves"]);
        Assert.Equal(10, (int)TestGame.Store()["Accounts"][0]["Statistics"]["Highest Wave"]);

        GameManager.Instance.tournBracket = 2;
        GameManager.Instance.tournScore = 40;
        GameManager.Instance.updateTournLeaderboards();
        TestGame.Run(1f);
        // Bracket 2 writes the tournament score to the "Tourn B2" statistic.
        Assert.Equal(40, (int)TestGame.Store()["Accounts"][0]["Statistics"]["Tourn B2"]);
    }

    [Fact]
    public void DailyGiftPaysOnce()
    {
        TestGame.StartPlaying();
        GameManager.Instance.checkTimes();
        TestGame.Run(1f);
        // Gift data is written only after sign-in, so it can name this player's ID and today's UTC
        // date.
        TestGame.SetTitleData("GiftId", LoginManager.Instance.playFabID);
        TestGame.SetTitleData("GiftDate", DateTime.UtcNow.Date.ToString());
        TestGame.SetTitleData("GiftGems", "50");
        int gems = GameManager.Instance.resGems;
        GameManager.Instance.clickedGiftReward();
        TestGame.Run(1f);
        Assert.Equal(gems + 50, GameManager.Instance.resGems);
        // A second click the same day pays nothing more.
        GameManager.Instance.clickedGiftReward();
        TestGame.Run(1f);
        Assert.Equal(gems + 50, GameManager.Instance.resGems);
    }
}
