/*
 * Offers to unlock the next map episode, either for coins or by asking friends. InitInfo finds the
 * blocker the player has reached, loads friend avatars and the price, then shows the dialog.
 * Buying disables the button, syncs coins with the server first when a login id exists, and buys
 * through BoosterOffer. On success it records the episode, saves and refreshes the map. Asking
 * hides this dialog and opens one of two ask dialogs, depending on login state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UnlockMoreLevelsAskFriends : Dialog {
	/// <summary>
	/// Sizes the avatars array and sets how many "avatarN" children Awake wires up.
	/// </summary>
	public static int AVATARS_COUNT = 3;

	private static UnlockMoreLevelsAskFriends _instance;
	public Image popupBG;
	public Image[] avatars = new Image[AVATARS_COUNT];
	public Button buttonEnter;
	public Text tf_buttonEnter;
	public Text tf_discription;
	public Button buttonBuyIdle;
	public Text textFieldPrice;
	public Image coin;
	public Text tf_title;
	public Text tf_buttonBuyIdle;

	/// <summary>
	/// Index into Map.Instance.episodes and blockers, set by InitInfo and read by OnBuyEpisodeDone.
	/// </summary>
	private int currentEpisode;

    public static UnlockMoreLevelsAskFriends Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;

        buttonClose = transform.FindChild ("buttonClose").GetComponent<Button> ();

        // Children are named avatar1 upward; tapping any of them opens the ask-for-help flow.
        for (int i = 0; i < avatars.Length; i++)
			transform.FindChild("avatar" + (i + 1)).GetComponent<Button>().onClick.AddListener(ShowAskForHelp);

        buttonBuyIdle.onClick.AddListener(BuyEpisodeHandler);
		buttonEnter.onClick.AddListener (ShowAskForHelp);
		base.Awake ();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

	void BuyEpisodeHandler()
	{
		SoundCollection.PlaySound ("sound_click_button");
        buttonBuyIdle.interactable = false;
        // OnFail is subscribed only for the sync request and unsubscribed on either outcome.
        if (Main.user.lastLoginId != string.Empty)
        {
            Http.OnFail += OnFail;
            ServerAPI.SyncCoin(delegate(JSONObject json)
            {
                ServerData.StartGame(json);
                Http.OnFail -= OnFail;
                BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, OnBuyEpisodeDone, Fail);
            });
        } else {
            BoosterOffer.Instance.BuyBoosterById(Booster.ITEM_OPEN_EPISODE, OnBuyEpisodeDone, Fail);
        }
        // Runs as soon as the calls return. Example: price 100 and 60 coins re-enables the button
        // at once.
        if (Main.user.coins < ShopGoods.GetItemPrice(Booster.ITEM_OPEN_EPISODE))
        {
            buttonBuyIdle.interactable = true;
        }

    }

    private void Fail() {
        
        buttonBuyIdle.interactable = true;
    }

    private void OnFail()
    {
        buttonBuyIdle.interactable = true;
        Http.OnFail -= OnFail;
    }

    void OnBuyEpisodeDone()
	{
		// The event value is computed before the Add below, so it is the new episode count.
		EventAnalysis.flurryController.Events (EventAnalysis._Content_Lock_Coins, "episode", (Main.user.unlockedEpisodes.Count + 1).ToString ());
		// Stores currentEpisode + 2, so blocker index 0 adds 2.
		Main.user.unlockedEpisodes.Add (currentEpisode + 2);
        buttonBuyIdle.interactable = true;
		LocalStorage.Save();
		Map.Instance.BlowCoins();
        Map.Instance.UpdateEpisodes();
        Map.Instance.UpdateLevelChips();
        DialogManager.HideDialog(this);
	}

	void ShowAskForHelp()
	{
		// Hides this dialog before opening the ask dialog.
		DialogManager.HideDialog (this);
		EventAnalysis.flurryController.Events (EventAnalysis._Content_Lock_Complete, "episode", (Main.user.unlockedEpisodes.Count + 1).ToString ());
		SoundCollection.PlaySound ("sound_click_button");

        if (Main.user.isLoggedOn)
        {
            AskForHelp.Instance.InitInfo(Booster.ITEM_OPEN_EPISODE);
        }
        else
        {
            AskFriendsNotConnect.Instance.InitInfo(Booster.ITEM_OPEN_EPISODE);
        }
	}

	public void UpdateLocalization()
	{
		tf_title.text = Localization.t("button_ask");
		tf_buttonEnter.text = Localization.t("button_ask");
		tf_buttonBuyIdle.text = Localization.t("button_buy");
		tf_discription.text = Localization.t("hint_ask_friends");
	}

	// Update is called once per frame
	void Update () 
	{

	}

    internal static SimpleTimer unlockMoreLevelsTimer;

    public void InitInfo()
    {
		SimpleTimer.RemoveTimer(unlockMoreLevelsTimer);
        
		List<EpisodeUnlockItem> episodesOptions = Map.Instance.episodes;

		// The position of the played-level count among the blockers. Example: 15 levels played and
		// blockers [15, 30] give 0.
		currentEpisode = Map.Instance.blockers.IndexOf (Main.user.levelsHistory.Count);

		Map.Instance.currentEpisode = episodesOptions [currentEpisode];
		if (episodesOptions [currentEpisode].sids.Count > 0)
		{
			int avatarCounter = 0;
			foreach (string sid in episodesOptions [currentEpisode].sids) {
				// avatarCounter walks the sids in order, turning on the episode's avatar slot and
				// loading the image into this dialog's avatar at the same index.
				episodesOptions [currentEpisode].avatars [avatarCounter].gameObject.SetActive (true);
				FacebookInterface.Instance.LoadImage (sid, avatars[avatarCounter++]);
			}
		}

		Notifications.SetNotification (Notifications.Type.CONTENT_UNLOCKED, 1);
        textFieldPrice.text = ShopGoods.GetItemPrice(Booster.ITEM_OPEN_EPISODE) + "";

        DialogManager.ShowDialog(this);
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
