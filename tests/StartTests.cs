/*
 * Checks the first-start state of the map and status bar, and that quitting schedules Android
 * reminder notifications which the next start clears through the recorded AndroidJavaObject calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheGameStartsOnTheMapWithTheFirstLevelOpen()
    {
        Assert.Equal(125, Map.Instance.levelChipsList.Count);
        Assert.True(Interactable(Chip(1)));
        Assert.False(Interactable(Chip(2)));
        Assert.True(Shown(Chip(1) + "/iconHolder"));
        Assert.Equal("0", Text("Canvas/StatusBar/textFieldCoins"));
    }

    [Fact]
    public void QuittingSetsTheComeBackRemindersAndTheNextStartRemovesThem()
    {
        EngineLoop.Quit();
        Assert.Equal(new object[] { 172800000, 432000000 }, AndroidJavaObject.calls.Where(call => call.Method == "SheduleNotification").Select(call => call.Args[4]));
        // The recorded calls are cleared so that only the calls made by Restart are checked below.
        AndroidJavaObject.calls.Clear();
        Restart();
        var cleared = AndroidJavaObject.calls.Where(call => call.Method == "ClearNotification").Select(call => call.Args[0]).ToList();
        Assert.Contains((int)Notifications.Type.TWO_DAYS_PASSED, cleared);
        Assert.Contains((int)Notifications.Type.FIVE_DAYS_PASSED, cleared);
    }
}
