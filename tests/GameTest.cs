using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the host does: a new scene, empty saves, no earlier
/// subscribers, logged out, the server stand-in empty. Saves go to a folder of the test's own.
/// </summary>
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        EngineLoop.Reset();
        foreach (FieldInfo field in typeof(GameEvents).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            field.SetValue(null, null);
        }
        typeof(FacebookInterface).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        FB.Reset();
        Http.Reset();
        ServerData.test = string.Empty;
        ServerData.messageEntities.Clear();
        AndroidJavaObject.calls.Clear();
        Globals.tutorialTapStep = false;
        Start();
    }

    /// <summary>
    /// Starts the game on the saves in the current folder.
    /// </summary>
    protected void Start()
    {
        Scene.Build();
        EngineLoop.Frame();
    }

    public void Dispose()
    {
        Assert.Empty(EngineLoop.exceptions);
    }

    protected static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    protected static void Tap(string path)
    {
        Program.Tap(Find(path));
        EngineLoop.Frame();
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static bool Shown(string path)
    {
        return Find(path).activeInHierarchy;
    }

    protected static bool Interactable(string path)
    {
        return Find(path).GetComponent<Selectable>().interactable;
    }

    protected static string Chip(int level)
    {
        return "Canvas/Map/scrollView/mapPic/levelChips/levelChip" + level;
    }
}
