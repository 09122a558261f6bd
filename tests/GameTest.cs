using System;
using System.Globalization;
using System.IO;
using System.Linq;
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
        typeof(FacebookInterface).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        FB.Reset();
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
        Http.Reset();
        ServerData.test = string.Empty;
        ServerData.messageEntities.Clear();
        AndroidJavaObject.calls.Clear();
        Globals.tutorialTapStep = false;
        Globals.rand = new MTRandom(12345);
        Restart();
    }

    /// <summary>
    /// Starts the game again on the saves in the current folder; a new process has no event
    /// subscribers.
    /// </summary>
    protected static void Restart()
    {
        EngineLoop.Reset();
        foreach (FieldInfo field in typeof(GameEvents).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            field.SetValue(null, null);
        }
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

    /// <summary>
    /// Whether the dialog (a root, "Name(Clone)") is open.
    /// </summary>
    protected static bool Open(string dialog)
    {
        return EngineLoop.roots.Any(root => root.name == dialog.TrimEnd('/') && root.activeSelf);
    }

    protected static void LogIn()
    {
        FacebookInterface.Instance.Login();
        // The server's answer comes a frame later, and the status bar shows it on the next.
        EngineLoop.Run(0.05f);
    }

    /// <summary>
    /// Through the map: the level's chip, the booster help when it shows, then Play.
    /// </summary>
    protected static void Play(int id)
    {
        Map.Instance.UpdateLevelChips();
        Map.Instance.SetFocus(id - 1);
        EngineLoop.Frame();
        Tap(Chip(id));
        if (Open("BoosterHelp(Clone)"))
        {
            Tap("BoosterHelp(Clone)/buttonClose");
        }
        Tap("LevelStart(Clone)/buttonPlay");
        EngineLoop.Frame();
    }

    /// <summary>
    /// Moves through the match engine. Each first colours the field so that no colour comes twice
    /// in three cells across or down ((x + 2y) % 5) and gives its first rows a sixth colour, then
    /// swaps the first two neighbouring balls of a row: a full row scores 540, and more when the
    /// new colours line up. A single new colour can't line up on such a field.
    /// </summary>
    protected static void Moves(int count, int rows = 0)
    {
        for (int i = 0; i < count; i++)
        {
            int[] pair = null;
            for (int y = 0; y < GameConfig.FIELD_SIZE; y++)
            {
                for (int x = 0; x < GameConfig.FIELD_SIZE; x++)
                {
                    if (Cell.GetBall(x, y) != null)
                    {
                        Cell.GetBall(x, y).color = y < rows ? 5 : (x + 2 * y) % 5;
                        pair = pair ?? (Cell.GetBall(x + 1, y) != null ? new[] { x, y } : null);
                    }
                }
            }
            Assert.True(MatchEngine.Swap(pair[0], pair[1], pair[0] + 1, pair[1]));
            EngineLoop.Frame();
        }
    }
}
