/*
 * Sells a single booster through two paths that share the current booster, the callbacks and the
 * OnFail handler. The dialog path starts with InitInfo, which fills in and shows the offer, then
 * runs BuyBooster, Pay and BuyBoosters the same way the help offer does, and ends in
 * BoosterBought. The headless path, BuyBoosterById, charges for a shop id, hides the dialog and
 * lets the caller's callback run after the charge, going to the server when a login exists.
 * Opening the offer over HighScores hides that dialog, and Close reopens it.
 */
using System;
using UnityEngine.UI;
 
public class BoosterOffer : Dialog
{
	static BoosterOffer _instance;
	
	public static BoosterOffer Instance
	{
		get 
		{
			if(_instance == null)
				SetInstance(out _instance);
			return _instance;
		}
	}
	
	public Image popupBG;
	public Text tfBootsterName;
	public Text tfBoosterHint;

	public Button buttonBuy;
	public Text tf_price;
	public Text tf_count;
	public Image boosterIconHolder;
	public Image icon;

	/// <summary>
	/// This is set when InitInfo hides a visible HighScores dialog, and Close then reopens
	/// HighScores.
	/// </summary>
	bool needShowHighScores;
	
	public Booster currentBooster;
	/// <summary>
	/// BuyBoosterById sets only this id, while the dialog path sets both it and currentBooster in
	/// InitInfo.
	/// </summary>
	int currentBoosterId;

	/// <summary>
	/// These are stored by BuyBoosterById. callback runs after a charge is accepted, and
	/// onFailCallback runs from OnFail.
	/// </summary>
	public Action callback;
	public Action onFailCallback;

	public override void Awake()
	{
		_instance = this;
		
		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
		
		base.Awake();

		// Removing each handler before adding it keeps it registered only once, even if Awake runs
		// again.
		buttonClose.onClick.RemoveListener(Close);
		buttonBuy.onClick.RemoveListener(BuyBooster);
		buttonClose.onClick.AddListener(Close);
		buttonBuy.onClick.AddListener(BuyBooster);

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	private void Close()
	{
		if (needShowHighScores)
			HighScores.Instance.InitInfo();
		SoundCollection.PlaySound("sound_click_button");
	}
	
	private void Update()
	{

	}

	public void BuyBooster()
	{
		buttonBuy.interactable = false;
		// A logged-in user gets the coin balance synced from the server before Pay checks it;
		// otherwise Pay runs at once on local coins.
		if (Main.user.lastLoginId != string.Empty) {	
			Http.OnFail += OnFail; 
			ServerAPI.SyncCoin(delegate(JSONObject json) {
				Http.OnFail -= OnFail;
				ServerData.StartGame(json);
				Pay();
			});
		}
		else
			Pay();
		// The click sound plays after the purchase starts. When offline, Pay may already have
		// finished by this point.
		SoundCollection.PlaySound("sound_click_button");
	}

	void Pay()
	{
		if (Main.user.coins >= ShopGoods.GetItemPrice(currentBooster.id)) {
			EventAnalysis.flurryController.Events(EventAnalysis._Buy_Booster_Success, "level", Level.current.id.ToString(), "boost", currentBoosterId.ToString(), "place", Globals.gameType.ToString());
			// Coins are taken before the server confirms, and a refusal in BuyBoosters adds them
			// back.
			Main.user.coins -= ShopGoods.GetItemPrice(currentBooster.id);
			if (FB.IsLoggedIn || Main.user.lastLoginId != string.Empty)
				BuyBoosters();
			else
				BuyBoosterRespond();
		} else {
			buttonBuy.interactable = true;
			Bank.Instance.InitInfo();
		}
	}
	
	public void BuyBoosters()
	{
		Http.OnFail += OnFail; 		
		ServerAPI.BuyItems (
			delegate(JSONObject json) {
				Http.OnFail -= OnFail;
				if(ServerData.BuyItemRespond(json)){
				// The Facebook connect handlers are dropped in case they are attached. Removing a
				// handler that is not attached has no effect.
				FacebookController.onConnectCanceled -= OnConnectCanceled;
				FacebookController.onConnectSuccess -= SendBuyBooster;
			BuyBoosterRespond();}
				else {
					Main.user.coins += ShopGoods.GetItemPrice(currentBooster.id);
					OnFail();}
			}, 
			ShopGoods.GetItemById(currentBooster.id).id);
	}

	private void BuyBoosterRespond()
	{
		// The owned count grows by the shop pack size for this booster's id.
		currentBooster.count += ShopGoods.GetItemById(currentBooster.id).count;
		currentBooster.UpdateCount();
		buttonBuy.interactable = true;
		DialogManager.HideDialog(this);
		BoosterBought.Instance.InitInfo(currentBooster);	
	}

	/// <summary>
	/// No booster count is changed here; the caller's callback is trusted to grant the item. With
	/// too few coins, the Bank opens and neither callback runs.
	/// </summary>
	public void BuyBoosterById(int id, Action callback, Action onFailCallback = null)
	{
		currentBoosterId = id;
		if (Main.user.coins >= ShopGoods.GetItemPrice(id)) {
			Main.user.coins -= ShopGoods.GetItemPrice(currentBoosterId);
			
			DialogManager.HideDialog(this);
			this.callback = callback;
			this.onFailCallback = onFailCallback;
			// With a login, the purchase goes to the server and callback waits for its answer.
			// Without one, callback runs right away.
			if (FB.IsLoggedIn || Main.user.lastLoginId != string.Empty)
				SendBuyBooster();
			else
				callback();
		} else {
			Bank.Instance.InitInfo();
		}
	}

	/// <summary>
	/// A cancelled Facebook connect counts as a failed purchase, and both connect handlers are
	/// removed.
	/// </summary>
	private void OnConnectCanceled()
	{
		OnFail();
		FacebookController.onConnectCanceled -= OnConnectCanceled;
		FacebookController.onConnectSuccess -= SendBuyBooster;
	}

	private void SendBuyBooster()
	{
		// Both connect handlers are dropped first so a later connect event cannot send this
		// purchase again.
		FacebookController.onConnectCanceled -= OnConnectCanceled;
		FacebookController.onConnectSuccess -= SendBuyBooster;		
		Http.OnFail += OnFail; 		
		ServerAPI.BuyItems (
			delegate(JSONObject json) {
				// Any exception from removing the handler is swallowed, so the response is still
				// processed.
				try{
					Http.OnFail -= OnFail;
				} catch{}
				// callback runs only on an accepted response. Failures and refusals go through OnFail
				// instead, a refusal giving the coins back.
				if(ServerData.BuyItemRespond(json))
					callback();
				else {
					Main.user.coins += ShopGoods.GetItemPrice(currentBoosterId);
					OnFail();}
			}, 
			ShopGoods.GetItemById(currentBoosterId).id);
	}

	/// <summary>
	/// onFailCallback keeps whatever the last BuyBoosterById stored, and it runs for failures in
	/// either path.
	/// </summary>
	public void OnFail()
	{
		buttonBuy.interactable = true;
		Http.OnFail -= OnFail;
		if (onFailCallback != null)
			onFailCallback();
	}

	internal void InitInfo(Booster booster)
	{
		currentBoosterId = booster.id;
		// This records the click in analytics with the level, the booster id and the game type.
		EventAnalysis.flurryController.Events (EventAnalysis._Buy_Booster_Click, "level", Level.current.id.ToString(), "boost", currentBoosterId.ToString(), "place", Globals.gameType.ToString());
		
		buttonBuy.interactable = true;
		booster.SetIcon(icon);
		tfBootsterName.text = booster.title;
		tfBoosterHint.text = booster.hintText;
		
		tf_count.text = "x" + ShopGoods.GetItemById(booster.id).count.ToString();
		tf_price.text = ShopGoods.GetItemPrice(booster.id).ToString();
		
		currentBooster = booster;

		// An open HighScores dialog is hidden so this offer shows on its own.
		if(HighScores.Instance.gameObject.activeSelf)
		{
			needShowHighScores = true;
			HighScores.Instance.HideThis();
		}
	
		DialogManager.ShowDialog(this);
	}

	public void UpdateLocalization()
	{
		// The button label is found through its child named "textField".
		buttonBuy.transform.Find("textField").GetComponent<Text>().text = Localization.t("button_buy");
	}

	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		// This also clears the buy button's listeners along with the localization handler.
		buttonBuy.onClick.RemoveAllListeners();
		
		_instance = null;
		
		base.DestroyDialog();
	}
}
