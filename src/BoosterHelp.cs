/*
 * Offers one randomly chosen unlocked booster for coins before a level. InitInfo picks the booster
 * and shows the price and pack size, or goes straight back to LevelStart when nothing is unlocked.
 * Buy first syncs coins with the server for a logged-in user, then Pay checks the balance and
 * deducts the price. Pay then either asks the server to record the purchase or credits the booster
 * locally. A credited booster hides this dialog and opens BoosterBought, while closing returns to
 * LevelStart for the current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoosterHelp : Dialog
{
	static BoosterHelp _instance;
	
	public static BoosterHelp Instance
	{
		get 
		{
			if(_instance == null)
				SetInstance(out _instance);
			return _instance;
		}
	}
	
	public Image popupBG;
	public Text tf_title;

	public Text tf_price;
	public Button buttonBuyIdle;
	public Text tf_buttonBuy;
	public Text tf_multiplier;
	public Image boosterHolder;
	public Image icon;
	Booster booster;
	
	public override void Awake()
	{
		_instance = this;
		
		buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
		
		buttonClose.onClick.AddListener(Close);
		buttonBuyIdle.onClick.AddListener(Buy);

		base.Awake();
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	private void Close()
	{
		SoundCollection.PlaySound("sound_click_button");
		LevelStart.Instance.InitInfo(Level.current.id);
	}

	private void Buy()
	{
		// The button stays disabled while a purchase is pending. It is enabled again when coins
		// are short, on OnFail, or after the booster is credited.
		buttonBuyIdle.interactable = false;
		SoundCollection.PlaySound("sound_click_button");
		// A non-empty lastLoginId means the coin balance is refreshed from the server before Pay
		// checks it; otherwise the local balance is used.
		if (Main.user.lastLoginId != string.Empty) {	
			// OnFail stays subscribed only for this request. The success callback removes it, and
			// OnFail removes itself.
			Http.OnFail += OnFail; 
			ServerAPI.SyncCoin(delegate(JSONObject json) {
				Http.OnFail -= OnFail;
				ServerData.StartGame(json);
				Pay();
			});
		}
		else
			Pay();
	}

	void Pay()
	{
		// The price is deducted before the server answers, and BuyBoosters adds it back if the
		// server refuses.
		if (Main.user.coins >= ShopGoods.GetItemPrice(booster.id)) {
			EventAnalysis.flurryController.Events(EventAnalysis._Buy_Booster_Success, "level", Level.current.id.ToString(), "boost", booster.id.ToString(), "place", Globals.gameType.ToString());
			Main.user.coins -= ShopGoods.GetItemPrice(booster.id);
			// Either a Facebook login or a server login sends the purchase to the server. A user
			// with neither gets the booster credited at once.
			if (FB.IsLoggedIn || Main.user.lastLoginId != string.Empty)
				BuyBoosters();
			else
				BuyBoosterRespond();
		} else {
			buttonBuyIdle.interactable = true;
			// When coins are short, the Bank dialog opens instead.
			Bank.Instance.InitInfo();
		}
	}

	public void BuyBoosters()
	{
		Http.OnFail += OnFail; 		
		ServerAPI.BuyItems (delegate(JSONObject json) {
			Http.OnFail -= OnFail;
			// The booster count only grows once the server accepts the purchase. A refusal gives
			// the coins back and the button again.
			if(ServerData.BuyItemRespond(json)){
				BuyBoosterRespond();}
			else {
				Main.user.coins += ShopGoods.GetItemPrice(booster.id);
				OnFail();}
		}, ShopGoods.GetItemById(booster.id).id);
	}

	public void OnFail()
	{
		buttonBuyIdle.interactable = true;
		Http.OnFail -= OnFail;
	}

	private void BuyBoosterRespond()
	{
		// The owned count grows by the shop pack size, so owning 2 with a pack of 3 leaves 5.
		booster.count += ShopGoods.GetItemById(booster.id).count;
		booster.UpdateCount();
		buttonBuyIdle.interactable = true;
		DialogManager.HideDialog(this);
		BoosterBought.Instance.InitInfo(booster);
	}

	public void UpdateLocalization()
	{
		tf_title.text = Localization.t("popup_booster_help_title");
		tf_buttonBuy.text = Localization.t("button_buy");
	}
	
	private void Update()
	{
	}

	public void InitInfo()
	{
		// Values from 0.75 to 1 pick SweetTeeth and values from 0.5 below 0.75 pick Swap, each
		// only if it is unlocked. Every other case falls to Lolipop, so 0.8 with SweetTeeth locked
		// gives Lolipop.
		float random = UnityEngine.Random.Range(0f,1f);
		List<Booster> unlockedBoosters = Booster.GetUnlockedBoosters(Level.current.taskType, false);
		if (random >= 0.75f && unlockedBoosters.Contains(BoosterSweetTeeth.instance))
			booster = BoosterSweetTeeth.instance;
		else if (random >= 0.5f && random < 0.75f && unlockedBoosters.Contains(BoosterSwap.instance))
			booster = BoosterSwap.instance;
		else
			booster = BoosterLolipop.instance;
		
		
		// An empty unlocked list skips this offer and opens LevelStart directly.
		if (unlockedBoosters.Count != 0) {
			tf_price.text = ShopGoods.GetItemById(booster.id).cost.ToString();	
			
			tf_multiplier.text = "x" + ShopGoods.GetItemById(booster.id).count.ToString();
			booster.SetIcon(icon);
			
			DialogManager.ShowDialog(this);
		} else {
			LevelStart.Instance.InitInfo(Level.current.id);
		}
	}

	public override void DestroyDialog() {
		// This balances the Awake subscription and clears the singleton so Instance rebuilds it.
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
	
		_instance = null;
		base.DestroyDialog();
	}
}
