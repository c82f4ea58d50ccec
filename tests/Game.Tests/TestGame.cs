using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the player's own scenes, with the stand-ins' files in a fresh folder.</summary>
public static class TestGame
{
    public static string Folder;

    /// <summary>A fresh run: no objects, empty server store and PlayerPrefs, the given Kongregate player.</summary>
    public static void Reset(string kongregateUser = "1|Player")
    {
        Engine.Reset();
        Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        PlayerPrefs.FilePath = Path.Combine(Folder, "playerprefs.json");
        PlayFab.PlayFabStore.FilePath = Path.Combine(Folder, "playfab.json");
        PlayFab.PlayFabClientAPI.ForgetAllCredentials();
        Environment.SetEnvironmentVariable("KONGREGATE_USER", kongregateUser);
        Kongregate.KongregatePage.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        UnityEngine.Random.InitState(1);
    }

    /// <summary>Boots the game as the player does.</summary>
    public static void Start(string kongregateUser = "1|Player")
    {
        Reset(kongregateUser);
        Scenes.Start();
    }

    /// <summary>Starts the game again as a new run of the program would, keeping the server store and PlayerPrefs.</summary>
    public static void Restart(string kongregateUser = "1|Player")
    {
        Engine.Reset();
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        PlayFab.PlayFabClientAPI.ForgetAllCredentials();
        Environment.SetEnvironmentVariable("KONGREGATE_USER", kongregateUser);
        Kongregate.KongregatePage.Reset();
        Scenes.Start();
    }

    /// <summary>Starts the game again and plays until the saved game is loaded, which a saved player reaches without the intro.</summary>
    public static void RestartInGame()
    {
        Restart();
        RunUntil(() => Engine.activeScene == "GameScene" && SceneLoadManager.Instance != null && SceneLoadManager.Instance.gameIsLoaded, 5f);
    }

    /// <summary>Signs a new player in and plays until the game scene is loaded.</summary>
    public static void StartInGame(string kongregateUser = "1|Player")
    {
        Start(kongregateUser);
        RunUntil(() => Engine.activeScene == "GameScene" && SceneLoadManager.Instance != null && SceneLoadManager.Instance.gameIsLoaded);
    }

    /// <summary>The game scene with the tutorial done, as a returning player has it.</summary>
    public static void StartPlaying()
    {
        StartInGame();
        DataManager.Instance.onTutNum = 99;
        UIManager.Instance.tutBg.SetActive(false);
    }

    /// <summary>Builds the unlocked hero on the placement (1-based) by clicking it and the hero's build button.</summary>
    public static Tower Build(int towerIndex, int placeNum)
    {
        Tower tower = TowerManager.Instance.listTowers[towerIndex];
        tower.isUnlocked = true;
        Engine.Click(TowerManager.Instance.listTowerPlacements[placeNum - 1].gameObject);
        Assert.True(TowerManager.Instance.buildTowerMenu.activeSelf);
        Find<TowerBuildCell>(TowerManager.Instance.buildTowerMenu, c => c.thisTower == tower).clickedBuild();
        return tower;
    }

    /// <summary>Plays until a wave has two enemies on the path, then gives those on it known hp and no skills.</summary>
    public static Enemy[] EnemiesOnPath()
    {
        RunUntil(() => EnemyManager.Instance.listCurrEnemies.Count(e => e.isInGameArea) >= 2, 20f);
        Enemy[] enemies = EnemyManager.Instance.listCurrEnemies.Where(e => e.isInGameArea).ToArray();
        foreach (Enemy e in enemies)
        {
            e.currHp = 1000000;
            e.skillNum = 0;
            e.armorHp = 0;
        }
        return enemies;
    }

    /// <summary>The sum of the GameManager's tournament card levels.</summary>
    public static int CardLevels()
    {
        return typeof(GameManager).GetFields().Where(f => f.Name.StartsWith("card") && f.FieldType == typeof(int)).Sum(f => (int)f.GetValue(GameManager.Instance));
    }

    /// <summary>The first script of that type under the object that matches.</summary>
    public static T Find<T>(GameObject root, Func<T, bool> match) where T : Component
    {
        T found = root.GetComponent<T>();
        if (found != null && match(found)) { return found; }
        foreach (Transform child in root.transform)
        {
            found = Find(child.gameObject, match);
            if (found != null) { return found; }
        }
        return null;
    }

    /// <summary>The server store as JSON.</summary>
    public static JsonNode Store()
    {
        return JsonNode.Parse(File.ReadAllText(PlayFab.PlayFabStore.FilePath));
    }

    /// <summary>Writes title data into the server store.</summary>
    public static void SetTitleData(string key, string value)
    {
        JsonNode store = File.Exists(PlayFab.PlayFabStore.FilePath) ? Store() : new JsonObject();
        if (store["TitleData"] == null) { store["TitleData"] = new JsonObject(); }
        store["TitleData"][key] = value;
        File.WriteAllText(PlayFab.PlayFabStore.FilePath, store.ToJsonString());
    }

    /// <summary>Plays one frame with the server store unreadable, so the calls answered in it fail.</summary>
    public static void ServerDownForAFrame()
    {
        string store = File.ReadAllText(PlayFab.PlayFabStore.FilePath);
        File.WriteAllText(PlayFab.PlayFabStore.FilePath, "down");
        Engine.Frame();
        File.WriteAllText(PlayFab.PlayFabStore.FilePath, store);
    }

    /// <summary>Plays frames until the condition holds; fails after the given seconds of game time.</summary>
    public static void RunUntil(Func<bool> condition, float seconds = 120f)
    {
        float end = Engine.time + seconds;
        while (!condition())
        {
            Assert.True(Engine.time < end, "condition not reached in " + seconds + " s of game time");
            Engine.Frame();
        }
        Assert.Empty(Engine.errors);
    }

    public static void Run(float seconds)
    {
        float end = Engine.time + seconds;
        while (Engine.time < end) { Engine.Frame(); }
        Assert.Empty(Engine.errors);
    }
}
