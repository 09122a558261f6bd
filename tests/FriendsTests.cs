/*
 * Exercises the social flows: connecting from the lives button, asking friends for lives or
 * episode keys, and accepting messages between players. A player is chosen by setting FB_USER_ID
 * before LogIn, so one test can act as several people in turn on the same device. Requests land in
 * inboxes that are read back through Http.Load, and accepting them sends replies or takes gifts.
 * AskAll and AcceptAll chain the full dialog taps, so each later player sees the state the earlier
 * ones left.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FriendsTests : GameTest
{
    /// <summary>
    /// Dialog roots end in a slash so child paths can be appended; Open trims the slash before it
    /// compares names.
    /// </summary>
    const string Ask = "AskForHelp(Clone)/", NotConnect = "AskFriendsNotConnect(Clone)/", Unlock = "UnlockMoreLevelsAskFriends(Clone)/";

    static T[] Items<T>(string container) where T : Component
    {
        // Keeps the container's child order, which the name and id comparisons below rely on.
        return Find(container).transform.Cast<Transform>().Select(child => child.GetComponent<T>()).ToArray();
    }

    static FriendItem[] Friends()
    {
        return Items<FriendItem>(Ask + "scrollContainer/itemsContainer");
    }

    /// <summary>
    /// Signs in as the person of friends.json with the id, as a run with FB_USER_ID set does.
    /// </summary>
    static void As(string id)
    {
        Environment.SetEnvironmentVariable("FB_USER_ID", id);
        LogIn();
    }

    static void AskAll(string id, int item)
    {
        // Opens the dialog for the item, sends to whichever friends are ticked when it opens, then
        // closes it.
        As(id);
        AskForHelp.Instance.InitInfo(item);
        Tap(Ask + "buttonSend");
        Tap(Ask + "buttonClose");
    }

    static void AcceptAll(string id)
    {
        // Signs in as the player and accepts the whole inbox, which answers requests and takes
        // gifts.
        As(id);
        Tap("Canvas/StatusBar/buttonMessages");
        Tap("Messages(Clone)/buttonAcceptAll");
        Tap("Messages(Clone)/buttonClose");
    }

    [Fact]
    public void TheFirstConnectKeepsTheCoinsOnTheServerThenOpensAskForHelp()
    {
        int firstConnects = 0;
        // Counts how many times the first-connect event is raised, so the test can check it fires
        // just once.
        GameEvents.OnFirstConnect += () => firstConnects++;
        Main.user.coins = 500;
        Tap("Canvas/StatusBar/buttonLives");
        Assert.True(Open(NotConnect));
        Assert.Equal("Connect", Text(NotConnect + "buttonConnect/tf_buttonConnect"));
        Tap(NotConnect + "buttonConnect");
        // FB_USER_ID is unset here, so connecting signs in as 100001.
        Assert.True(Main.user.isLoggedOn);
        Assert.Equal("100001", Main.user.lastLoginId);
        Assert.Equal("100001", ServerData.test);
        Assert.False(Open(NotConnect));
        // Once connected, the ask-for-lives dialog opens in place of the connect prompt.
        Assert.Equal("Ask friends for lives", Text(Ask + "tf_title"));
        Assert.Equal(7, Friends().Length);
        // One more frame lets the first-connect handling run before the coins are compared.
        EngineLoop.Frame();
        // The 500 local coins are kept, written to 100001's server record, and the event fires
        // once.
        Assert.Equal((500, 500, 1), (Main.user.coins, Http.Load().Get("100001").coins, firstConnects));

        Main.user.coins = 20;
        // A later login with only 20 coins on the device takes the server's 500 and does not raise
        // the event again.
        LogIn();
        Assert.Equal((500, 1), (Main.user.coins, firstConnects));
    }

    [Fact]
    public void ACancelledLoginGivesTheButtonsBackAndConnectWorksAgain()
    {
        Tap("Canvas/StatusBar/buttonLives");
        // An id with no person behind it leaves the player logged out. Both buttons must then be
        // usable again.
        Environment.SetEnvironmentVariable("FB_USER_ID", "nobody");
        Tap(NotConnect + "buttonConnect");
        Assert.False(Main.user.isLoggedOn);
        Assert.True(Interactable(NotConnect + "buttonConnect") && Interactable(NotConnect + "buttonClose"));
        Environment.SetEnvironmentVariable("FB_USER_ID", "100001");
        Tap(NotConnect + "buttonConnect");
        Assert.True(Open(Ask) && !Open(NotConnect));
    }

    [Fact]
    public void AskForHelpListsSearchesChecksAndSendsToTheTickedFriends()
    {
        LogIn();
        Tap("Canvas/StatusBar/buttonLives");
        FriendItem[] friends = Friends();
        Assert.Equal(new[] { "Anna", "Ben", "Clara", "David", "Emma", "Frank", "Grace" }, friends.Select(f => f.tf_firstName.text));
        Assert.Equal("100002", friends[0].icon.sprite.name);
        Vector2 first = friends[0].rect.anchoredPosition, second = friends[1].rect.anchoredPosition, third = friends[2].rect.anchoredPosition;
        // The items lie in two columns: the first two share a row, and the third starts a lower
        // row at the first one's x.
        Assert.True(first.y == second.y && first.x != second.x && third.x == first.x && third.y < first.y);

        Find(Ask + "searchBG/tf_search").GetComponent<Text>().text = "E";
        // After a frame, the search text "E" leaves five of the seven friends shown.
        EngineLoop.Frame();
        Assert.Equal(new[] { "Anna", "Ben", "Clara", "Emma", "Grace" }, friends.Where(f => f.gameObject.activeSelf).Select(f => f.tf_firstName.text));
        // With every shown friend ticked, Check All unticks them all, and Send becomes unusable.
        Tap(Ask + "buttonCheckAll");
        Assert.DoesNotContain(friends, f => f.gameObject.activeSelf && f.toggleTickIdle.isOn);
        Assert.False(Interactable(Ask + "buttonSend"));
        Tap(Ask + "buttonCheckAll");
        // A second tap ticks every friend, the hidden ones included.
        Assert.True(friends.All(f => f.toggleTickIdle.isOn));

        // The console is redirected only around the Send tap and restored before the asserts.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Tap(Ask + "buttonSend");
        Console.SetOut(console);
        // Only friends who are both shown and ticked get the request: five ids, in list order.
        Assert.Equal("100002,100003,100004,100006,fb_friend_7", FB.requests.Last()[1]);
        // The log line's count of 5 matches the five recipients.
        Assert.Contains("Ask_life {level: 1, count: 5}", log.ToString());
        var asked = Http.Load().Get("100006").inbox.Single();
        // A life request arrives as type 2, carrying the asker's id as sid.
        Assert.Equal((2, Booster.ITEM_GIFT_LIFE, "100001"), (asked.type, asked.item, asked.sid));
        Assert.Empty(Http.Load().Get("100005").inbox);
        // The hidden friends stay ticked, but none shown is: nobody left to send to.
        Assert.DoesNotContain(friends, f => f.gameObject.activeSelf && f.toggleTickIdle.isOn);
        Assert.False(Interactable(Ask + "buttonSend"));
    }

    [Fact]
    public void AcceptAllAnswersRequestsAndTakesGiftsBetweenPlayers()
    {
        AskAll("100001", Booster.ITEM_GIFT_LIFE);
        AskAll("100002", Booster.ITEM_GIFT_LIFE);
        AcceptAll("100003");
        As("100001");
        Assert.Equal("2", Text("Canvas/StatusBar/textFieldMessages"));
        Tap("Canvas/StatusBar/buttonMessages");
        MessageItem[] items = Items<MessageItem>("Messages(Clone)/scrollRect/messagesContainer");
        Assert.Equal(new[] { "100002", "100003" }, items.Select(m => m.icon.sprite.name));
        Assert.Equal("asks you for a life", items[0].tf_message.text);

        Tap("Messages(Clone)/buttonAcceptAll");
        // The one gift raises 5 lives to 6, and answering 100002's ask sends it a life.
        Assert.Equal((6, "0"), (Main.user.lives, Text("Canvas/StatusBar/textFieldMessages")));
        Assert.Equal(25, Find("Messages(Clone)/scrollRect/messagesContainer").GetComponent<RectTransform>().sizeDelta.y);
        Tap("Messages(Clone)/buttonClose");
        AcceptAll("100002");
        // Lives stay on this device across sign-ins. The 6 plus two waiting gifts, from 100003 and
        // from 100001's answer, give 8.
        Assert.Equal(8, Main.user.lives);
        var gift = Http.Load().Get("100001").inbox.Single();
        // 100002's answer to 100001's ask reaches 100001 as a type 3 gift.
        Assert.Equal((3, Booster.ITEM_GIFT_LIFE, "100002"), (gift.type, gift.item, gift.sid));
    }

    /// <summary>
    /// The friends' pictures shown on the lock of episode 2, and whether its coins show.
    /// </summary>
    static (string, bool) Lock()
    {
        string path = "Canvas/Map/scrollView/mapPic/episodes/EpisodeUnlock2/";
        // Only active avatar slots count, in slot order, so the joined names list the senders that
        // are shown.
        var shown = Enumerable.Range(1, 3).Where(i => Shown(path + "avatar" + i));
        return (string.Join(",", shown.Select(i => Find(path + "avatar" + i + "/icon").GetComponent<Image>().sprite.name)), Shown(path + "coin1"));
    }

    [Fact]
    public void KeysFromThreeDistinctFriendsInTwoRunsUnlockTheEpisodeOnlyAtItsEnd()
    {
        CheatsAndHelpers.SetLevelProgress(19);
        AskAll("100001", Booster.ITEM_OPEN_EPISODE);
        AcceptAll("100002");
        AcceptAll("100001");
        // At progress 19 the accepted keys record no sender for the episode.
        Assert.Empty(Map.Instance.episodes[0].sids);

        CheatsAndHelpers.SetLevelProgress(20);
        AskAll("100001", Booster.ITEM_OPEN_EPISODE);
        AskAll("100001", Booster.ITEM_OPEN_EPISODE);
        AcceptAll("100002");
        AcceptAll("100003");
        AcceptAll("100001");
        // Two asks answered by the same friend record that friend once. Two senders do not yet
        // open the episode, so level 21 stays shut.
        Assert.Equal(new[] { "100002", "100003" }, Map.Instance.episodes[0].sids);
        Assert.False(Interactable(Chip(21)));

        EngineLoop.Quit();
        Restart();
        // The senders survive a restart: the lock shows both pictures and hides the coin price.
        Assert.Equal(("100002,100003", false), Lock());
        AcceptAll("100004");
        AcceptAll("100001");
        // A third distinct sender opens episode 2 and level 21, and every key is taken from the
        // inbox.
        Assert.Equal(new[] { 2 }, Main.user.unlockedEpisodes);
        Assert.True(Interactable(Chip(21)));
        Assert.Empty(Http.Load().Get("100001").inbox);
        EngineLoop.Quit();
        Restart();
        // After the unlock, the lock still shows all three senders once the game restarts.
        Assert.Equal(("100002,100003,100004", false), Lock());
    }

    [Fact]
    public void UnlockMoreLevelsAsksForAKeyThroughConnectingWhenLoggedOut()
    {
        CheatsAndHelpers.SetLevelProgress(20);
        UnlockMoreLevelsAskFriends.Instance.InitInfo();
        // While logged out, tapping a friend slot closes this dialog and leaves the connect prompt
        // to be used.
        Tap(Unlock + "avatar2");
        Assert.False(Open(Unlock));
        RectTransform map = Find("Canvas/Map/scrollView/mapPic").GetComponent<RectTransform>();
        float before = map.anchoredPosition.y;
        Tap(NotConnect + "buttonConnect");
        // Connecting scrolls the map before the key request opens.
        Assert.NotEqual(before, map.anchoredPosition.y);
        Assert.Equal("Ask friends for a key", Text(Ask + "tf_title"));
        Tap(Ask + "buttonClose");

        UnlockMoreLevelsAskFriends.Instance.InitInfo();
        // Now logged in, Enter goes straight to the key request with no connect prompt.
        Tap(Unlock + "buttonEnter");
        Assert.False(Open(Unlock) || Open(NotConnect));
        Assert.Equal("Ask friends for a key", Text(Ask + "tf_title"));
    }
}
