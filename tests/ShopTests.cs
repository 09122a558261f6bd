/*
 * Drives the bank, shop, booster offer, pre-level help, unlock and episode popups through taps on
 * scene paths, then checks coin balances, booster counts and popup text. Online tests call LogIn
 * first, so purchases also go through Http, and the Server property reads back the stored balance.
 * Tests that stay online tick EngineLoop.Frame before checking results that finish a frame later,
 * and set Http.offline to force network failures.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Path prefixes of the cloned popups; child names are appended to them, as in Offer +
    /// "buttonBuy".
    /// </summary>
    const string Help = "BoosterHelp(Clone)/", Offer = "BoosterOffer(Clone)/", Unlock = "UnlockMoreLevelsAskFriends(Clone)/";

    /// <summary>
    /// Coins held in Http's store for FB.UserId, re-read on every access, so it can be compared
    /// with the local Main.user.coins.
    /// </summary>
    static int Server
    {
        get { return Http.Load().Get(FB.UserId).coins; }
    }

    /// <summary>
    /// Buys the largest pack, 1800 coins, in the bank.
    /// </summary>
    static void Fund()
    {
        Tap("Canvas/StatusBar/buttonCoins");
        Tap("Bank(Clone)/scrollContainer/itemsContainer/bankItem(Clone)/buttonBuy");
        Tap("Bank(Clone)/buttonClose");
    }

    /// <summary>
    /// Returns the i-th child of the horizontal boosters holder in child order; ElementAt throws
    /// when i is out of range.
    /// </summary>
    static GameObject Slot(int i)
    {
        return MainGame.Instance.boostersHolder.transform.Cast<Transform>().ElementAt(i).gameObject;
    }

    [Fact]
    public void TheBankListsThePacksLargestFirstAndSellsOneOffline()
    {
        Tap("Canvas/StatusBar/buttonCoins");
        List<BankItem> items = Bank.Instance.bankItems;
        Assert.Equal(new[] { "1500", "600", "250", "120", "50" }, items.Select(item => item.tf_count.text));
        Assert.Equal(new[] { 1800, 700, 275, 120, 50 }, items.Select(item => item.value));
        Assert.Equal(("$19.99", "+300"), (items[0].tf_price.text, items[0].tf_freeGold.text));
        Assert.False(items[4].tf_freeGold.gameObject.activeSelf);
        Assert.Equal("coins2", items[3].mainIco.sprite.name);

        // items[3] is the 120-coin pack with the "coins2" icon, so the balance goes from 0 to 120
        // and only the second coin picture of coinsBought is shown.
        Program.Tap(items[3].buttonBuy.gameObject);
        Assert.Equal(120, Main.user.coins);
        Assert.Equal(new[] { false, true, false, false, false }, Bank.Instance.coinsBought.coins.Select(coin => coin.gameObject.activeSelf));
        Assert.True(Shown("Bank(Clone)/coinsBought"));
    }

    [Fact]
    public void OnlineTheBankSavesTheBalanceOnTheServerAndRetriesItOnceAfterTheNetworkError()
    {
        LogIn();
        Tap("Canvas/StatusBar/buttonCoins");
        // With the network off, the 50-coin purchase fails on the next frame, the "No connection"
        // alert appears and no coins are added.
        Http.offline = true;
        Program.Tap(Bank.Instance.bankItems[4].buttonBuy.gameObject);
        EngineLoop.Frame();
        Assert.Equal(("No connection", 0), (Text("Alert(Clone)/tf_title"), Main.user.coins));
        // A retry while still offline leaves the alert open; only the retry after going back
        // online closes it and credits 50 both locally and on the server.
        Tap("Alert(Clone)/buttonRetryIdle");
        Assert.True(Open("Alert(Clone)"));
        Http.offline = false;
        Tap("Alert(Clone)/buttonRetryIdle");
        Assert.False(Open("Alert(Clone)"));
        Assert.Equal((50, 50), (Server, Main.user.coins));
        Assert.True(Shown("Bank(Clone)/coinsBought/coin1"));
    }

    [Fact]
    public void TheStoreCallbacksCountThePacksFromTheEnd()
    {
        Tap("Canvas/StatusBar/buttonCoins");
        List<BankItem> items = Bank.Instance.bankItems;
        // Both buttons are disabled by hand so the test can see which of them the callbacks turn
        // back on.
        items[4].buttonBuy.interactable = items[1].buttonBuy.interactable = false;
        // Store indices count from the last pack: index i means items[4 - i]. So BuyItemFinish(0)
        // credits items[4] (50 coins), CanselBuy(3) re-enables items[1], and GetBankItem(4)
        // returns items[0].
        Bank.Instance.BuyItemFinish(0, "receipt");
        Bank.Instance.CanselBuy(3);
        Assert.Equal(50, Main.user.coins);
        Assert.True(Shown("Bank(Clone)/coinsBought/coin1"));
        Assert.True(items[4].buttonBuy.interactable && items[1].buttonBuy.interactable);
        Assert.Same(items[0], Bank.Instance.GetBankItem(4));
    }

    [Fact]
    public void TheShopSellsAGroupOfBoostersOrOpensTheBank()
    {
        Main.user.coins = 200;
        Tap("Canvas/StatusBar/buttonShop");
        Assert.Equal(new[] { "90", "150", "250" }, new[] { 1, 2, 3 }.Select(i => Text("Shop(Clone)/popupBG/item" + i + "/tf_price")));
        Assert.Equal("boosterIconCoconut", Find("Shop(Clone)/popupBG/item2/icon1").GetComponent<Image>().sprite.name);

        // Item2 costs 150 of the 200 coins, leaving 50, and adds 3 to each of the boosters at list
        // positions 4, 5 and 6.
        Tap("Shop(Clone)/popupBG/item2/buttonBuy");
        Assert.Equal(50, Main.user.coins);
        Assert.Equal(new[] { 0, 0, 0, 0, 3, 3, 3, 0 }, Booster.list.Select(booster => booster.count));
        Assert.Equal("3 coconuts, 3 bombs and 3 candies", Text("BoosterBought(Clone)/tf_hint"));
        Assert.True(Shown("BoosterBought(Clone)/boosterHolder3"));

        Tap("BoosterBought(Clone)/buttonContinue");
        // Item3 costs 250, more than the 50 left, so nothing is bought and the bank opens instead.
        Tap("Shop(Clone)/popupBG/item3/buttonBuy");
        Assert.Equal((50, 0), (Main.user.coins, BoosterSpecial.instance.count));
        Assert.True(Open("Bank(Clone)"));
    }

    [Fact]
    public void OnlineTheShopPaysOnTheServer()
    {
        LogIn();
        Fund();
        Tap("Canvas/StatusBar/buttonShop");
        Tap("Shop(Clone)/popupBG/item1/buttonBuy");
        // Fund leaves 1800 coins and item1 costs 90, so both balances read 1710.
        Assert.Equal((1710, 1710), (Server, Main.user.coins));
        Assert.Equal(2, BoosterSwap.instance.count);
    }

    [Fact]
    public void AnEmptySlotOffersItsBoosterForCoins()
    {
        CheatsAndHelpers.SetLevelProgress(3);
        Play(4);
        // Console output is captured only around the tap, so the log holds just the analytics line
        // the tap writes.
        System.IO.TextWriter output = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Tap("MainGame(Clone)/boosters/boostersHolder/boosterIcon(Clone)");
        System.Console.SetOut(output);
        Assert.Contains("Buy_Booster_Click {level: 4, boost: 3,", log.ToString());
        Assert.Equal(("Lollipop", "x3", "40"), (Text(Offer + "tfBootsterName"), Text(Offer + "tf_count"), Text(Offer + "tf_price")));
        // At 0 coins the offer cannot pay 40, so it opens the bank and keeps its button usable.
        Tap(Offer + "buttonBuy");
        Assert.True(Open("Bank(Clone)") && Interactable(Offer + "buttonBuy"));

        Tap("Bank(Clone)/buttonClose");
        // With 100 coins, paying 40 leaves 60, and the first slot shows 3 lollipops.
        Main.user.coins = 100;
        Tap(Offer + "buttonBuy");
        Assert.Equal((60, "3"), (Main.user.coins, Slot(0).GetComponent<BoosterIcon>().tf_count.text));
        Assert.Equal("3 Lollipop", Text("BoosterBought(Clone)/tf_hint"));
    }

    [Fact]
    public void OnlineTheOfferPaysOnTheServerAndAFailureGivesTheButtonBack()
    {
        LogIn();
        Fund();
        CheatsAndHelpers.SetLevelProgress(3);
        Play(4);
        Program.Tap(Slot(0));
        Http.offline = true;
        // The button is disabled while the request is pending, and the failure that arrives on the
        // next frame enables it again.
        Program.Tap(Find(Offer + "buttonBuy"));
        Assert.False(Interactable(Offer + "buttonBuy"));
        EngineLoop.Frame();
        Assert.True(Interactable(Offer + "buttonBuy"));

        Http.offline = false;
        Tap(Offer + "buttonBuy");
        // The online purchase completes only on the next frame; after it, 1800 - 40 = 1760 on both
        // sides and the booster count is 3.
        Assert.Equal(0, BoosterLolipop.instance.count);
        EngineLoop.Frame();
        Assert.Equal((1760, 1760, 3), (Server, Main.user.coins, BoosterLolipop.instance.count));
    }

    [Fact]
    public void TheOfferHidesTheHighScoresUntilItCloses()
    {
        CheatsAndHelpers.SetLevelProgress(3);
        Map.Instance.UpdateLevelChips();
        Tap(Chip(4));
        Tap(Help + "buttonClose");
        Assert.True(Shown("Canvas/HighScores"));
        // The offer hides the high scores while it is open, and closing it shows them again.
        BoosterOffer.Instance.InitInfo(BoosterSwap.instance);
        Assert.False(Shown("Canvas/HighScores"));
        Tap(Offer + "buttonClose");
        Assert.True(Shown("Canvas/HighScores"));
    }

    [Fact]
    public void BuyBoosterByIdPaysThenCallsBackOnceTheServerTakesIt()
    {
        int done = 0, failed = 0;
        Main.user.coins = 70;
        // The first call pays 60 of 70 and calls back. The second, with 10 coins, opens the bank
        // and does not call back, so done stays 1.
        BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, () => done++);
        BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, () => done++);
        Assert.Equal((10, 1), (Main.user.coins, done));
        Assert.True(Open("Bank(Clone)"));

        LogIn();
        Fund();
        // Online, the callback waits for the server response on the next frame; done stays 1 until
        // then.
        BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, () => done++, () => failed++);
        Assert.Equal(1, done);
        EngineLoop.Frame();
        Assert.Equal((2, 1750), (done, Server));
        // An offline purchase calls only the failure callback and leaves the server balance at
        // 1750.
        Http.offline = true;
        BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, () => done++, () => failed++);
        EngineLoop.Frame();
        Assert.Equal((2, 1, 1750), (done, failed, Server));
    }

    [Fact]
    public void BeforeALevelTheHelpSellsABoosterOrGoesOnToTheStart()
    {
        // Level 1 goes straight to the level start, with no booster help in between.
        Tap(Chip(1));
        Assert.Equal("Level 1", Text("LevelStart(Clone)/tf_title"));
        Tap("LevelStart(Clone)/buttonClose");

        CheatsAndHelpers.SetLevelProgress(3);
        Map.Instance.UpdateLevelChips();
        Main.user.coins = 50;
        Tap(Chip(4));
        Assert.Equal(("40", "x3"), (Text(Help + "tf_price"), Text(Help + "tf_multiplier")));
        // The help sells 3 lollipops for 40, taking 50 coins down to 10.
        Tap(Help + "buttonBuyIdle");
        Assert.Equal((10, 3), (Main.user.coins, BoosterLolipop.instance.count));
        Assert.True(Open("BoosterBought(Clone)"));

        Tap("BoosterBought(Clone)/buttonContinue");
        Tap(Chip(4));
        // With 10 coins the help opens the bank and keeps its button usable. Closing the help then
        // goes on to the start of level 4.
        Tap(Help + "buttonBuyIdle");
        Assert.True(Open("Bank(Clone)") && Interactable(Help + "buttonBuyIdle"));
        Tap("Bank(Clone)/buttonClose");
        Tap(Help + "buttonClose");
        Assert.Equal("Level 4", Text("LevelStart(Clone)/tf_title"));
    }

    [Fact]
    public void TheHelpPicksAnUnlockedBoosterByTheRandomRule()
    {
        Level.current = LevelsData.getLevel(8);
        foreach (int progress in new[] { 5, 7 })
        {
            CheatsAndHelpers.SetLevelProgress(progress);
            bool teeth = progress >= 7;
            for (int seed = 0; seed < 12; seed++)
            {
                // The generator is seeded twice with the same value, so the test's own draw equals
                // the first Range(0, 1) draw that InitInfo is expected to make.
                UnityEngine.Random.InitState(seed);
                float random = UnityEngine.Random.Range(0f, 1f);
                UnityEngine.Random.InitState(seed);
                BoosterHelp.Instance.InitInfo();
                // A draw of at least 0.75 gives sweet teeth only at progress 7 or more; at
                // progress 5 it falls through to the lollipop. A draw in [0.5, 0.75) gives the
                // free move; anything lower gives the lollipop.
                string expected = random >= 0.75f && teeth ? "boosterIconSweetTeeth" : random >= 0.5f && random < 0.75f ? "boosterIconFreeMove" : "boosterIconLolipop";
                Assert.Equal(expected, BoosterHelp.Instance.icon.sprite.name);
            }
        }
    }

    [Fact]
    public void ALockedSlotNamesTheLevelOfTheBoosterThatWillFillIt()
    {
        CheatsAndHelpers.SetLevelProgress(1);
        Play(2);
        Program.Tap(Slot(1));
        Assert.Equal("Unlocks after level 5.", Text("Canvas/BoosterBlocked/tf_hint"));
        // Switching to a portrait resolution and ticking a frame brings up the vertical layout,
        // whose last slot names level 12.
        Screen.SetResolution(720, 1280, false);
        EngineLoop.Frame();
        Program.Tap(MainGameVertical.Instance.boostersHolder.transform.Cast<Transform>().Last().gameObject);
        Assert.Equal("Unlocks after level 12.", Text("Canvas/BoosterBlocked/tf_hint"));
    }

    [Fact]
    public void BoosterUnlockedAddsThePackOnlyWhenItsLevelIsTheNextOne()
    {
        CheatsAndHelpers.SetLevelProgress(2);
        BoosterLolipop.instance.count = 2;
        Level.current = LevelsData.getLevel(3);
        // With progress 2 and current level 3, the unlocked pack adds 3 lollipops (2 becomes 5)
        // and the popup opens.
        BoosterUnlocked.Instance.InitInfo();
        Assert.Equal(5, BoosterLolipop.instance.count);
        Assert.True(Open("BoosterUnlocked(Clone)"));

        Tap("BoosterUnlocked(Clone)/buttonContinue");
        // At progress 3, level 3 is no longer the next one, so nothing is added and no popup
        // opens.
        CheatsAndHelpers.SetLevelProgress(3);
        BoosterUnlocked.Instance.InitInfo();
        Assert.Equal(5, BoosterLolipop.instance.count);
        Assert.False(Open("BoosterUnlocked(Clone)"));
    }

    [Fact]
    public void AtAnEpisodesEndTheNextEpisodeIsBoughtWithCoins()
    {
        CheatsAndHelpers.SetLevelProgress(20);
        // Adding this sid to the first episode makes it appear as the popup's first avatar.
        Map.Instance.episodes[0].sids.Add("100002");
        UnlockMoreLevelsAskFriends.Instance.InitInfo();
        Assert.Equal("60", Text(Unlock + "textFieldPrice"));
        Assert.Equal("100002", Find(Unlock + "avatar1").GetComponent<Image>().sprite.name);
        Tap(Unlock + "buttonBuyIdle");
        Assert.True(Open("Bank(Clone)") && Interactable(Unlock + "buttonBuyIdle"));

        Tap("Bank(Clone)/buttonClose");
        Main.user.coins = 100;
        // Paying 60 of 100 leaves 40, records episode 2 in PlayerPrefs, makes level 21 playable
        // and closes the popup.
        Tap(Unlock + "buttonBuyIdle");
        Assert.Equal((40, "2"), (Main.user.coins, PlayerPrefs.GetString("unlockedEpisodes")));
        Assert.True(Interactable(Chip(21)));
        Assert.True(Shown("Canvas/Map/scrollView/mapPic/episodes/EpisodeUnlock2/coin1"));
        Assert.False(Open("UnlockMoreLevelsAskFriends(Clone)"));
    }
}
