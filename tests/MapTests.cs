/*
 * Checks the level map through the scene: chip states and focus after saved progress, the player's
 * icon after a win, the daily bonus wheel and its notifications, and saving and resetting
 * progress. Android calls are recorded in AndroidJavaObject.calls in the order the game makes
 * them, and LastCall reads the latest one. Several tests call Restart to start the game again on
 * the saves just written, which is how persistence is checked.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    const string Bonus = "Canvas/Map/buttonDailyBonusIdle";

    static AndroidJavaObject.CallRecord LastCall()
    {
        return AndroidJavaObject.calls.Last();
    }

    [Fact]
    public void TheMapShowsProgressFocusesTheNextLevelAndFollowsTheScreen()
    {
        CheatsAndHelpers.SetLevelProgress(25);
        // A score of 0 for level 25 still shows one star on its chip, but not two.
        Main.user.levelsHistory[24] = 0;
        LocalStorage.Save();
        Restart();
        // Only the level after the last one played can be opened.
        Assert.True(Interactable(Chip(26)));
        Assert.False(Interactable(Chip(27)));
        Assert.True(Shown(Chip(24) + "/star3"));
        Assert.True(Shown(Chip(25) + "/star1"));
        Assert.False(Shown(Chip(25) + "/star2"));
        Assert.True(Shown(Chip(26) + "/iconHolder"));
        Assert.False(Shown(Chip(25) + "/iconHolder"));
        // Level 26's chip (y 2080) sits in the middle of the 360-high view; far chips are hidden.
        Assert.Equal(-26 * 80 * 1.7f + 180, Map.Instance.mapPic.rectTransform.anchoredPosition.y, 2);
        Assert.False(Shown(Chip(10)));
        Assert.False(Shown(Chip(28)));

        Screen.SetResolution(640, 1136, false);
        EngineLoop.Run(0.2f);
        Assert.Equal(1f, Map.Instance.transform.localScale.x);
        Assert.Equal(new Vector2(640, 1136), Map.Instance.scrollView.rectTransform.sizeDelta);
        // At 640x1136 the map keeps scale 1, the scroll view takes the whole screen, and chip 28
        // comes into view.
        Assert.True(Shown(Chip(28)));

        Tap(Chip(27));
        // Chip 27 is locked, so tapping it queues no dialog.
        Assert.Empty(DialogManager.showList);
        Tap(Chip(26));
        Assert.Equal(26, Level.current.id);
        // Tapping chip 26 makes it the current level and shows its booster help.
        Assert.True(Shown("BoosterHelp(Clone)"));
    }

    [Fact]
    public void ANewPlayerGoesToTheLevelStartAndAnEpisodeEndWaitsForItsUnlock()
    {
        Tap(Chip(1));
        Assert.True(Shown("LevelStart(Clone)"));
        Assert.Equal(1, Level.current.id);

        CheatsAndHelpers.SetLevelProgress(20);
        Restart();
        Assert.Empty(Main.user.unlockedEpisodes);
        Assert.True(Interactable(Chip(20)));
        // At progress 20 no episode is unlocked yet, so level 20 can be played and level 21
        // cannot.
        Assert.False(Interactable(Chip(21)));
    }

    [Fact]
    public void ThePlayersIconMovesToTheNextLevelAfterAFirstCompletion()
    {
        Tap(Chip(1));
        Tap("LevelStart(Clone)/buttonPlay");
        EngineLoop.Run(0.2f);
        Tap("Tutorial(Clone)/buttonSkip");
        Moves(1, 1);
        Moves(19);
        Tap("LevelCompleted(Clone)/buttonClose");
        Transform icon = IconMove.Instance.transform;
        Vector3 target = Find(Chip(2) + "/iconHolder").transform.position;
        Assert.True(icon.gameObject.activeInHierarchy);
        Assert.False(Shown(Chip(1) + "/iconHolder"));
        // While the icon travels, neither chip's holder shows it.
        Assert.False(Shown(Chip(2) + "/iconHolder"));
        EngineLoop.Run(1);
        Assert.True(icon.gameObject.activeInHierarchy);
        EngineLoop.Run(1.1f);
        // After 2.1 seconds in all, the icon sits on chip 2's holder and hides, and the holder
        // shows instead.
        Assert.Equal(target, icon.position);
        Assert.False(icon.gameObject.activeInHierarchy);
        Assert.True(Shown(Chip(2) + "/iconHolder"));
    }

    [Fact]
    public void TheDailyWheelGivesTheBoosterItStopsOnOncePerDay()
    {
        Assert.True(Shown(Bonus));
        Tap(Bonus);
        Transform sectors = Find("DailyBonus(Clone)/wheelBasic/sectors").transform;
        // The sectors show eight distinct booster pictures.
        Assert.Equal(8, sectors.Cast<Transform>().Select(s => s.Find("icon").GetComponent<Image>().sprite.name).Distinct().Count());
        Random.InitState(1); // picks the second sector, the free swap
        Tap("DailyBonus(Clone)/buttonStop");
        EngineLoop.Run(1);
        Assert.False(Shown("DailyBonus(Clone)/buttonClaim"));
        EngineLoop.Run(3.5f);
        // After one second the wheel still turns with Claim hidden; by 4.5 seconds it has stopped
        // and Stop is gone.
        Assert.False(Shown("DailyBonus(Clone)/buttonStop"));
        Assert.Equal("Free swap", Text("DailyBonus(Clone)/winBlock/textFieldBoosterName"));
        Tap("DailyBonus(Clone)/buttonClaim");
        Assert.Equal(1, BoosterSwap.instance.count);
        // The claim gives exactly one booster in total.
        Assert.Equal(1, Booster.list.Sum(b => b.count));
        Assert.False(Shown(Bonus));
        Assert.Empty(DialogManager.showList);
        // Schedules the next bonus notification as type 6 with its text and 86400000 milliseconds,
        // which is one day. Arguments 1 and 2 are left out of the check.
        Assert.Equal(new object[] { 6, "Your daily bonus is ready!", 86400000 }, LastCall().Args.Where((a, i) => i == 0 || i > 2));

        Restart();
        // The claim time is saved, so after a restart the button stays hidden and the swap is
        // kept.
        Assert.False(Shown(Bonus));
        Assert.Equal(1, BoosterSwap.instance.count);
    }

    [Fact]
    public void TheJackpotGivesEveryBoosterAndTheButtonReturnsAfterADay()
    {
        Tap(Bonus);
        Random.InitState(14); // picks the first sector, the jackpot
        Tap("DailyBonus(Clone)/buttonStop");
        EngineLoop.Run(4.5f);
        Tap("DailyBonus(Clone)/buttonClaim");
        Assert.All(Booster.list, b => Assert.Equal(1, b.count));

        // 86300 seconds after the claim is under a day, so the button stays hidden. 86500 seconds
        // is over a day, so it returns and the waiting notification is cleared.
        Main.user.lastBonusAddedTime = Main.GetUnixTime() - 86300;
        Map.Instance.checkDailyBonus();
        Assert.False(Shown(Bonus));
        Main.user.lastBonusAddedTime = Main.GetUnixTime() - 86500;
        Map.Instance.checkDailyBonus();
        Assert.True(Shown(Bonus));
        Assert.Equal("ClearNotification", LastCall().Method);
    }

    [Fact]
    public void ANotificationReplacesTheEarlierOneOfItsType()
    {
        AndroidJavaObject.calls.Clear();
        Notifications.SetNotification(Notifications.Type.FIVE_DAYS_PASSED, 0.5f);
        Notifications.RemoveNotification(Notifications.Type.TWO_DAYS_PASSED);
        var calls = AndroidJavaObject.calls;
        // Setting a notification first clears the earlier one of its type, then schedules it.
        // Removing a type only clears.
        Assert.Equal(new[] { "ClearNotification", "SheduleNotification", "ClearNotification" }, calls.Select(c => c.Method));
        // FIVE_DAYS_PASSED is sent as id 4 and TWO_DAYS_PASSED as id 3.
        Assert.Equal(4, calls[0].Args[0]);
        Assert.Equal(new object[] { 4, "It's been a while. Come back and play!", 216000000 }, calls[1].Args.Where((a, i) => i == 0 || i > 2));
        Assert.Equal(3, calls[2].Args[0]);
    }

    [Fact]
    public void ProgressIsSavedForARestartAndResetMakesANewPlayer()
    {
        BoosterBomb.instance.count = 2;
        CheatsAndHelpers.SetLevelProgress(36);
        Restart();
        Assert.Equal(36, Main.user.levelsHistory.Count);
        // Progress past two episode ends records episodes 2 and 3 as unlocked.
        Assert.Equal(new[] { 2, 3 }, Main.user.unlockedEpisodes);
        Assert.Equal(2, BoosterBomb.instance.count);
        Assert.True(Interactable(Chip(37)));
        Assert.True(Shown(Chip(36) + "/star3"));

        Main.user.lives = 1;
        CheatsAndHelpers.ResetAllProgress();
        Restart();
        Assert.Empty(Main.user.levelsHistory);
        Assert.Empty(Main.user.unlockedEpisodes);
        // The reset brings lives back to 5, empties the history and boosters, and shows the bonus
        // again.
        Assert.Equal(5, Main.user.lives);
        Assert.All(Booster.list, b => Assert.Equal(0, b.count));
        // A new player can open only level 1.
        Assert.False(Interactable(Chip(2)));
        Assert.True(Shown(Bonus));
    }
}
