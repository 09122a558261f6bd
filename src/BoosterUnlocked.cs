/*
 * Announces a booster that unlocks on the level just reached for the first time, and adds one shop
 * pack of it. InitInfo looks for a matching booster and, if one is found, shows the dialog and
 * registers it in LevelCompleted's list of dialogs to close. OnHide takes it out of that list and
 * raises EndGameDialogClosed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoosterUnlocked : Dialog
{
	static BoosterUnlocked _instance;

	public static BoosterUnlocked Instance
	{
		get 
		{
			if(_instance == null)
				SetInstance(out _instance);
			return _instance;
		}
	}

	public Image popupBG;
	public Button buttonContinue;
	public Text textFeidlContinue;
	public Text tf_name;
	public Text tf_booster_name;
	public Image boosterIconHolder;
	public Image icon;
	public Text tf_title;
	
	public override void Awake()
	{
		_instance = this;
		
		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
		
		base.Awake();
		buttonContinue.onClick.AddListener(OnButtonContinueClick);
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	private void OnButtonContinueClick()
	{
		SoundCollection.PlaySound("sound_click_button");
		DialogManager.HideDialog(this);
	}

	public void UpdateLocalization()
	{
		tf_title.text = Localization.t("popup_booster_unlocked_title");
		textFeidlContinue.text = Localization.t("button_continue");
	}
	
	private void Update()
	{

	}

	public void InitInfo()
	{
			// Only the first booster that matches is shown, because of the break.
			for(int i = 0; i < Booster.list.Length; i++) {
				// A match needs the current level to equal the booster's levelNeed and to be the
				// next new level. For example, with 4 levels in the history, only level 5
				// qualifies.
				if(Level.current.id == Booster.list[i].levelNeed && Main.user.levelsHistory.Count + 1 == Level.current.id)
				{
					DialogManager.ShowDialog(this);
					// This entry makes OnHide raise EndGameDialogClosed when the dialog is hidden.
					LevelCompleted.Instance.dialogsToClose.Add(this);
					Booster booster = Booster.list[i];
					
					// Adds the shop pack size to the count.
					booster.count += ShopGoods.GetItemById(booster.id).count;
					booster.SetIcon(icon);
					tf_name.text = booster.hintText;
					tf_booster_name.text = booster.title;	
					break;
				}
			}
	}

	public override void OnHide()
	{

		// The event fires only while the dialog is still listed, so each registration raises it
		// once.
		if (LevelCompleted.Instance.dialogsToClose.Contains(this)) {
			LevelCompleted.Instance.dialogsToClose.Remove(this);
			GameEvents.EndGameDialogClosed();
		}
	}

	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;

		_instance = null;
		base.DestroyDialog();
	}
}
