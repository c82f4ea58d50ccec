using System;
using System.IO;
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

    /// <summary>Plays frames until the condition holds; fails after the given seconds of game time.</summary>
    public static void RunUntil(Func<bool> condition, float seconds = 120f)
    {
        float end = Engine.time + seconds;
        while (!condition())
        {
            Assert.True(Engine.time < end, "condition not reached in " + seconds + " s of game time");
            Engine.Frame();
        }
    }

    public static void Run(float seconds)
    {
        float end = Engine.time + seconds;
        while (Engine.time < end) { Engine.Frame(); }
    }
}
