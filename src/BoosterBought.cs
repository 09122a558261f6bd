/*
 * Shows the popup that confirms a booster purchase, with up to three booster slots and a hint
 * line. The singleton is created lazily through Instance and is also stored by Awake. Awake finds
 * the slot images by child name, wires the buttons and subscribes to localization changes. Each
 * InitInfo overload hides every slot, fills the ones it needs and then shows the dialog, and
 * DestroyDialog undoes the subscription and clears the singleton.
 */
using UnityEngine.UI;
using System.Collections.Generic;

public class BoosterBought : Dialog
{
	static BoosterBought _instance;

	public static BoosterBought Instance
	{
		get 
		{
			// When no instance is stored yet, SetInstance fills _instance through its out
			// parameter.
			if(_instance == null)
				SetInstance(out _instance);
			return _instance;
		}
	}
	
	public Image popupBG;
	public Text tf_title;
	public Text tf_hint;
	public Button buttonContinue;
	public Text tf_buttonContinue;
	/// <summary>
	/// Awake overwrites all three entries with the children boosterHolder1 to boosterHolder3, and
	/// each icon is the "icon" child of the matching holder.
	/// </summary>
	public Image[] boosterHolders = new Image[3];
	public Image[] icons = new Image[3];
	
	public override void Awake()
	{
		// Awake stores itself too, so an object created without going through Instance still
		// becomes the singleton.
		_instance = this;
		
		buttonClose = transform.FindChild("buttonClose").GetComponent <Button>();
		
		boosterHolders[0] = transform.FindChild("boosterHolder1").GetComponent<Image>();
		icons[0] = boosterHolders[0].gameObject.transform.FindChild("icon").GetComponent<Image>();
		
		boosterHolders[1] = transform.FindChild("boosterHolder2").GetComponent<Image>();
		icons[1] = boosterHolders[1].gameObject.transform.FindChild("icon").GetComponent<Image>();
		
		boosterHolders[2] = transform.FindChild("boosterHolder3").GetComponent<Image>();
		icons[2] = boosterHolders[2].gameObject.transform.FindChild("icon").GetComponent<Image>();
		
		buttonClose.onClick.AddListener(Close);
		buttonContinue.onClick.AddListener(Close);
		buttonContinue.onClick.AddListener(OnBtnCloseClick);

		base.Awake();
		
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
		
	}

	/// <summary>
	/// This only plays the click sound; it shares the buttons with other listeners, so any hiding
	/// is left to them.
	/// </summary>
	private void Close()
	{
		SoundCollection.PlaySound("sound_click_button");
	}

	public void UpdateLocalization()
	{
		tf_title.text = Localization.t("title_booster_bought");
		tf_buttonContinue.text = Localization.t("button_continue");
	}
	
	private void Update()
	{
	}

	public void InitInfo(List<Booster> boosters, GoodsGroupEntity group)
	{

		// The text key is built by appending the group id to "shop_group_desc", and group.count is
		// passed three times as the format arguments.
		tf_hint.text = Localization.t("shop_group_desc" + group.groupId, new object[]{group.count, group.count, group.count});
		
		foreach (Image boosterHolder in boosterHolders) {
			boosterHolder.gameObject.SetActive(false);
		}
		
		// Booster i fills slot i, so slots past the end of the list stay hidden from the loop
		// above.
		for (int i = 0; i < boosters.Count; i++) {
			boosterHolders[i].gameObject.SetActive(true);
			boosters[i].SetIcon(icons[i]);
		} 
		
		DialogManager.ShowDialog(this);
	}

	public void InitInfo(Booster booster)
	{
		foreach (Image boosterHolder in boosterHolders) {
			boosterHolder.gameObject.SetActive(false);
		}
		
		booster.SetIcon(icons[0]);
		boosterHolders[0].gameObject.SetActive(true);
		
		// With a count of 3, the hint reads "3 " followed by the title; with a count of 1 or less,
		// only the title is shown.
		if(booster.count > 1){
			tf_hint.text = booster.count + " " + booster.title;
		} else {
			tf_hint.text = booster.title;
		}

		DialogManager.ShowDialog(this);
	}

	public override void DestroyDialog() {
		// Removing the handler here balances the subscription in Awake. Clearing _instance makes
		// the next Instance call build a fresh dialog.
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
	
		_instance = null;
		base.DestroyDialog();
	}
}
