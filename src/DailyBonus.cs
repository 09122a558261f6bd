/*
 * Runs a daily prize wheel with eight boosters. InitInfo places an icon for each booster on a
 * circle and shows the dialog, and Update spins the sectors every frame. StopWheel picks a random
 * target index. Update then jumps the wheel to that target's angle once and slows it down to zero,
 * after which it shows the prize. ClaimPrize grants the booster, raises the daily bonus event and
 * hides the dialog.
 */
using System;
using UnityEngine.UI;

using UnityEngine;

public class DailyBonus : Dialog
{
	static DailyBonus _instance;
	
	public static DailyBonus Instance
	{
		get {
			if(_instance == null)
				SetInstance(out _instance);
			return _instance;
		}
	}
	public Image popupBG;
	public Button buttonStop;
	public Button buttonClaim;
	public Text textFieldStop;
	public Text textFieldClaim;
	public Image wheelBasic;
	public Image sectors;
	public Image reflex;
	public Image center;
	public Text textFieldTitle;
	public Text textFieldHint;
	public GameObject winBlock;
	public Text textFieldBoosterName;
	public Image bubbleMiddle;
	public GameObject boosterPrefab;
	
	/// <summary>
	/// Index i is sector i on the wheel and also a possible boosterIdStopOn value.
	/// </summary>
	public Booster[] boostersList;
	public bool stopping;
	public bool stoppingStarted;
	public bool stoppingEnded;
	/// <summary>
	/// This default is replaced by a random index when StopWheel runs.
	/// </summary>
	public int boosterIdStopOn = 2;
	/// <summary>
	/// The speed is in degrees per second, so 360 is one turn per second.
	/// </summary>
	float rotationSpeed = 360;
	/// <summary>
	/// This is the deceleration in degrees per second squared. From 360, the wheel stops after
	/// about 4 seconds and covers roughly two more turns.
	/// </summary>
	public float breakSpeed = 90.6f;
	
	public override void Awake()
	{
		_instance = this;

		buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
		boostersList = new Booster[]{BoosterJackpot.instance, BoosterSwap.instance, BoosterLolipop.instance, BoosterCoconut.instance, BoosterBomb.instance, BoosterCandy.instance, BoosterSweetTeeth.instance, BoosterSpecial.instance};

		winBlock.gameObject.SetActive(false);

		buttonStop.onClick.AddListener(StopWheel);
		buttonClaim.onClick.AddListener(ClaimPrize);

		buttonClaim.gameObject.SetActive(false);
		
		base.Awake();
		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	void StopWheel() {
		SoundCollection.PlaySound("sound_click_button");
		stopping = true;
		stoppingStarted = false;
		stoppingEnded = false;
		
		// The integer Random.Range excludes its upper bound, so the result is 0 to 7.
		boosterIdStopOn = UnityEngine.Random.Range(0, boostersList.Length);
		
		// Dropping the listeners lets Stop be pressed only once, and the button is greyed out.
		buttonStop.onClick.RemoveAllListeners();
		DisplayUtils.DesaturateImage(buttonStop.GetComponent<Image>());
	}
	
	void Update () {
		// Each frame, every sector is held at zero world rotation while its icon copies the
		// wheel's rotation.
		foreach (Transform sector in sectors.transform) {
			sector.transform.FindChild("icon").GetComponent<Image>().rectTransform.rotation = sectors.rectTransform.rotation;
			sector.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 0);
		}
		
		// Sectors are 360/8 = 45 degrees apart, so index 3 gives 45*3+67.5 = 202.5 degrees.
		float stopPoint = 360 / boostersList.Length * boosterIdStopOn + 67.5f;
		float currentAngle = sectors.rectTransform.rotation.eulerAngles.z;
		if(!stoppingStarted && stopping) {
			stoppingStarted = true;
			// The wheel jumps to the target angle once, so the slowdown is measured from stopPoint
			// and not from wherever it was spinning.
			sectors.rectTransform.rotation = Quaternion.Euler(0, 0, stopPoint);
		}
		sectors.rectTransform.rotation = Quaternion.Euler(0, 0, sectors.rectTransform.rotation.eulerAngles.z - rotationSpeed * Time.deltaTime);
		if(stoppingStarted){
			// The clamp stops the speed at exactly 0 instead of going negative, which the check
			// below needs.
			rotationSpeed = Mathf.Clamp(rotationSpeed - Time.deltaTime * breakSpeed, 0, Int32.MaxValue);
		}
		// Once the speed reaches 0 after stopping, the prize's icon and name are shown and Claim
		// replaces Stop.
		if(rotationSpeed == 0 && !stoppingEnded && stoppingStarted){
			winBlock.gameObject.SetActive(true);
			boostersList[boosterIdStopOn].SetIcon(bubbleMiddle.transform.FindChild("icon").GetComponent<Image>());
			textFieldBoosterName.text = boostersList[boosterIdStopOn].title;
			
			buttonStop.gameObject.SetActive(false);
			buttonClaim.gameObject.SetActive(true);
		}
	}
	
	void ClaimPrize()
	{
		SoundCollection.PlaySound("sound_click_button");
		Booster booster = boostersList[boosterIdStopOn];
		EventAnalysis.flurryController.Events (EventAnalysis._Bonus_Boost_Collect, "boost", booster.id.ToString());
		// Jackpot is activated on the spot; any other booster gains one in its count.
		if (booster is BoosterJackpot)
			booster.activate();
		else
			booster.count++;
		destroyable = true;
		GameEvents.OnDailyBonusClaimed();
		DialogManager.HideDialog(this);
	}
	
	internal void InitInfo()
	{
		SoundCollection.PlaySound("sound_click_button");
		EventAnalysis.flurryController.Events (EventAnalysis._Bonus_Window, "level", (Main.user.levelsHistory.Count + 1).ToString());
		for(int i = 0; i < boostersList.Length; i++) {
			GameObject boosterClone = (GameObject)Instantiate(boosterPrefab);
			boosterClone.transform.SetParent(sectors.transform);
			RectTransform rt = boosterClone.GetComponent<RectTransform>();
			// The angle in degrees is 22.5 minus 45*i, on a radius of 120. For i = 0 that gives
			// about (110.9, 45.9), and for i = 2 about (45.9, -110.9).
			float angle = (-(360 / boostersList.Length) * i + 22.5f) * Mathf.Deg2Rad;
			rt.localPosition = new Vector3(120 * Mathf.Cos(angle), 120 * Mathf.Sin(angle), 0);
			rt.localScale = new Vector3(1,1,1);
			boostersList[i].SetIcon(boosterClone.transform.FindChild("icon").GetComponent<Image>());
		}
		
		DialogManager.ShowDialog(this); 
	}
	
	public void UpdateLocalization()
	{
		textFieldTitle.text = Localization.t("dailyBonus_title");
		textFieldHint.text = Localization.t("dailyBonus_hint");
		
		textFieldStop.text = Localization.t("button_stop_wheel");
		textFieldClaim.text = Localization.t("button_claim");
	}

	public override void DestroyDialog() {
		GameEvents.OnLocanizationChanged -= UpdateLocalization;
		_instance = null;
		
		base.DestroyDialog();
	}
}
