/*
 * Runs the landscape in-game HUD. Awake finds each widget by child path, scales and places the
 * panel, then subscribes to game events for score, moves, game start, screen size and
 * localization. When a game starts, the task type of the level decides which goal widgets and
 * icons are shown, and the booster icons are rebuilt. SetStars must run before SetScore fills the
 * progress bar, because SetScore reads the thresholds that SetStars stores. Booster info and
 * activation are passed on to MainGameVertical, and Update refreshes the timer text every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MainGame : Dialog
{
	/// <summary>
	/// Filled in Awake with ScoreStar_1 to ScoreStar_3, so index i pairs with scoresStars[i] in
	/// SetScore and SetStars.
	/// </summary>
	public List<GameObject> starsList = new List<GameObject>();

	public GameObject scoreStarPrefab;
	public GameObject info;
	public GameObject stars;
	public Image progress;
	public Text tfMovesNum;
	public Text tfScoreNum;
	public Text tfMoves;
	public Text tfScore;
	public Text tfLevelNumber;
	public Sprite[] items;
	public Image mainIco;
	public Image icoLevel;
	public GameObject scoresStarsObject;
	public SoundSettings menu;
	public GameObject boosters;
	public Image boostersHolder;
	public Image targetScore;
	public Image targetIngradients;
	public Text tfTarget;
	public Image moves;
	public Image timer;
	public Image timerCircle;
	public Text tf_time;

	public GameObject boosterBgSmall;

	float upShiftBoosters = 0f;
	float boostersOrigY;
	/// <summary>
	/// The running slide coroutine. It is started on Globals.field, so it must be stopped through
	/// that same object.
	/// </summary>
	Coroutine showAnimation;

	/// <summary>
	/// Assigned in Awake. The Instance getter falls back to SetInstance only while it is still
	/// null.
	/// </summary>
	static MainGame _instance;
	public GameObject boosterPrefab;
	public IngradientTargetItem[] ingradientsList;
	public BlockerIngridient glassIngridient;

	public List<GameObject> shadow;

	public Image boosterUseInfo;
	public Text tf_boosterUseInfo;

	/// <summary>
	/// Stays zero until SetStars runs. While it is zero, SetScore updates the stars and text but
	/// leaves the progress fill alone.
	/// </summary>
	public long maxScores;
	Image boosterShadow;

	/// <summary>
	/// Star thresholds from SetStars. SetScore compares them in order as the first, second and
	/// third star.
	/// </summary>
	long[] scoresLevels;
	public BoosterMenu boosterMain;

	#region Singlton

	public static MainGame Instance
	{
		get
		{
			if (null == _instance)
			{
				SetInstance(out _instance);
			}
			return _instance;
		}
	}

	#endregion

	public override void Awake()
	{
		animatedShow = false;

		// If a child path is missing, FindChild returns null and the chained .gameObject or
		// GetComponent throws, so the prefab hierarchy must match these paths.
		info = gameObject.transform.FindChild("info").gameObject;
		stars = info.transform.FindChild("stars").gameObject;
		// i runs 1 to 3 to match the child names ScoreStar_1..3, filling indices 0..2.
		for (int i = 1; i < 4; i++)
		{
			GameObject star = stars.transform.FindChild("ScoreStar_" + i).gameObject;
			starsList.Add(star);
		}

		
		progress = info.transform.FindChild("progress").gameObject.GetComponent<Image>();



		tfScoreNum = info.transform.FindChild("scores/tfScoresNum").gameObject.GetComponent<Text>();
		tfScore = info.transform.FindChild("scores/tfScores").gameObject.GetComponent<Text>();

		moves = info.transform.FindChild("moves").gameObject.GetComponent<Image>();
		tfMovesNum = moves.transform.FindChild("tfMovesNum").gameObject.GetComponent<Text>();
		tfMoves = moves.transform.FindChild("tfMoves").gameObject.GetComponent<Text>();

		menu = gameObject.transform.FindChild("menu").gameObject.GetComponent<SoundSettings>();
		menu.Awake();

		boosters = gameObject.transform.FindChild("boosters").gameObject;
		boostersHolder = boosters.transform.FindChild("boostersHolder").GetComponent<Image>();

		targetScore = info.transform.FindChild("targetScore").gameObject.GetComponent<Image>();
		tfTarget = targetScore.transform.FindChild("tfTarget").gameObject.GetComponent<Text>();

		tfLevelNumber = gameObject.transform.FindChild("LevelIco/LevelNumer").GetComponent<Text>();
		icoLevel = gameObject.transform.FindChild("LevelIco/ico").GetComponent<Image>();

		boosterUseInfo = boosters.transform.FindChild("boosterUseInfo").GetComponent<Image>();
		tf_boosterUseInfo = boosterUseInfo.transform.FindChild("tf_discription").GetComponent<Text>();

		glassIngridient = targetScore.transform.FindChild("ingradient1").GetComponent<BlockerIngridient>();

		targetIngradients = info.transform.FindChild("targetIngradients").gameObject.GetComponent<Image>();

		// The boosters entry here is the same object as boosterShadow below, so SetShadow writes
		// it more than once.
		shadow = new List<GameObject> { info.transform.FindChild("shadow").gameObject, boosters.transform.FindChild("shadow").gameObject, menu.transform.FindChild("shadow").gameObject };

		ingradientsList = new IngradientTargetItem[] { targetIngradients.transform.FindChild("ingradient1").GetComponent<IngradientTargetItem>(), targetIngradients.transform.FindChild("ingradient2").GetComponent<IngradientTargetItem>()}
;

		timer = info.transform.FindChild("time").GetComponent<Image>();
		tf_time = timer.transform.FindChild("tfTimeNum").GetComponent<Text>();

		boosterShadow = boosters.transform.FindChild("shadow").GetComponent<Image>();
		
		
		_instance = this;
		dialogName = GetType().Name;

		// setPosition runs here and again inside OnScreenSizeChanged below. With the slide
		// enabled, the second call stops and restarts the first slide.
		setMenuScale();
		setPosition();
		SetShadow(false);

		progress.fillAmount = 0;
		RectTransform rect = boosters.GetComponent<RectTransform>();
		// Starting a coroutine runs it up to its first yield, so the boosters already sit at y -90
		// in both branches when this is read.
		boostersOrigY = rect.position.y;

		GameEvents.OnScoresChange += SetScore;
		GameEvents.OnMovesChanged += SetMoves;
		GameEvents.OnGameInitialized += OnGameInitializedHandler;

		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		// Run once now so scale, position and visibility match the current screen before any size
		// event arrives.
		OnScreenSizeChanged();			

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	/// <summary>
	/// Mirrored to MainGameVertical so both orientations show the same hint.
	/// </summary>
	public void SetBoosterInfo(bool visible, string text = "")
	{
		boosterUseInfo.gameObject.SetActive(visible);
		tf_boosterUseInfo.text = text;

		MainGameVertical.Instance.SetBoosterInfo(visible, text);
	}

	/// <summary>
	/// The icon is moved under the booster shadow image, so it draws after the dimming layer and
	/// stays visible above it.
	/// </summary>
	internal void SetActivatedBooster(Booster booster)
	{
		booster.item.transform.SetParent( boosterShadow.transform );
		SetShadow(true);
		FieldBackground.instance.SetShadow(true);

		MainGameVertical.Instance.SetActivatedBooster(booster);
	}

	/// <summary>
	/// Returns the icon to the holder it was created in by UpdateBoostersInfo, and removes the
	/// dimming.
	/// </summary>
	internal void UnsetActivatedBooster(Booster booster)
	{
		booster.item.transform.SetParent( boostersHolder.transform );
		SetShadow(false);
		FieldBackground.instance.SetShadow(false);

		MainGameVertical.Instance.UnsetActivatedBooster(booster);
	}

	public void UpdateLocalization()
	{
		tfMoves.text = Localization.t("info_game_moves");
		tfScore.text = Localization.t("info_game_score");
		tfTarget.text = Localization.t("goal");
	}

	void OnGameInitializedHandler()
	{
		SetBoosterInfo(false);
		boosterMain.gameObject.SetActive(false);

		// Resets the once-per-level flags that SetMoves clears after it offers each booster.
		GameConfig.ShowFirstBoost = true;
		GameConfig.ShowSecondBoost = true;

		FieldBackground.instance.SetEpisodeBG();
		// The third threshold is passed as the maximum, so it stands for a full bar.
		Instance.SetStars(Level.current.scoresStars, Level.current.scoresStars[2]);

		// Random.Range with int arguments excludes the upper bound, so this picks ingame_music1 or
		// ingame_music2.
		SoundCollection.PlayMusic("ingame_music" + UnityEngine.Random.Range(1, 3));

		// A task type not listed here leaves widget visibility and icons as they were.
		switch (Level.current.taskType)
		{
			case TaskManager.Type.REACH_SCORE:
				
				timer.gameObject.SetActive(false);
				moves.gameObject.SetActive(true);
				targetScore.gameObject.SetActive(false);
				mainIco.sprite = items[0];
				icoLevel.sprite = items[0];

				targetIngradients.gameObject.SetActive(false);
				break;


			case TaskManager.Type.REACH_SCORE_TIME:
				
				moves.gameObject.SetActive(false);
				timer.gameObject.SetActive(true);
				mainIco.sprite = items[1];
				icoLevel.sprite = items[1];

				targetScore.gameObject.SetActive(false);
				targetIngradients.gameObject.SetActive(false);
				break;
			case TaskManager.Type.COLLECT_ITEMS:
				for (int i = 0; i < ingradientsList.Length; i++)
				{
					ingradientsList[i].gameObject.SetActive(true);
					ingradientsList[i].Initialize(i);

					// If the first ingredient has none required and none on the field, the second
					// slot takes the first slot's position, so no gap is left.
					if (i == 1 && ((TaskCollectItems)TaskManager.currentTask).ingradients[0] + ((TaskCollectItems)TaskManager.currentTask).ingradientsOnField[0] == 0)
						ingradientsList[i].GetComponent<RectTransform>().anchoredPosition = ingradientsList[0].defaultPosition;
					else
						ingradientsList[i].GetComponent<RectTransform>().anchoredPosition = ingradientsList[i].defaultPosition;
				}
				timer.gameObject.SetActive(false);
				moves.gameObject.SetActive(true);
				mainIco.sprite = items[2];
				icoLevel.sprite = items[2];

				targetScore.gameObject.SetActive(false);
				targetIngradients.gameObject.SetActive(true);
				break;

			case TaskManager.Type.BLOW_ALL_GLASSES:
			
				timer.gameObject.SetActive(false);
				moves.gameObject.SetActive(true);
				targetScore.gameObject.SetActive(true);
				mainIco.sprite = items[3];
				icoLevel.sprite = items[3];

				targetIngradients.gameObject.SetActive(false);
				glassIngridient.Init();
				break;
		}

		tfLevelNumber.text = Level.current.id.ToString();
		UpdateBoostersInfo();
		OnScreenSizeChanged();
	}

	#region Menu settings

	/// <summary>
	/// Scales the panel so popupBG fills the screen height, and divides sizeDelta by the scale so
	/// the panel still covers the whole screen. For example, a 768-high background on a 1536-high
	/// screen gives a scale of 2.
	/// </summary>
	void setMenuScale()
	{

		Transform popupBG1 = transform.FindChild("popupBG");
		Image img = popupBG1.GetComponent<Image>();
		int height = (int)img.rectTransform.sizeDelta.y;
		float btnScale = (float)UnityEngine.Screen.height / height;

		RectTransform transform1 = gameObject.GetComponent<RectTransform>();
		transform1.localScale = new Vector3(btnScale, btnScale, 1f);
		transform1.sizeDelta = new Vector3(UnityEngine.Screen.width / btnScale, UnityEngine.Screen.height / btnScale);

		float amountCoef = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
		float btnScaleFinal = btnScale;
		// For aspect ratios up to 1.5 the scale is reduced linearly: 1.5 gives 0.95, 1.32 gives
		// 0.81, and 4:3 (1.333) gives about 0.82. Below 1.32 it drops further, so 1.0 gives about
		// 0.56.
		if (amountCoef <= 1.5f)
		{
			float xMin = 0.81f;
			float xMax = 1.32f;
			float yMin = 0.95f;
			float yMax = 1.5f;
			float res = ((amountCoef - xMax) / (yMax - xMax));
			btnScaleFinal = xMin + (yMin - xMin) * res;

			transform1.localScale = new Vector3(btnScale * btnScaleFinal, btnScale * btnScaleFinal, 1f);
			transform1.sizeDelta = new Vector3(UnityEngine.Screen.width / (btnScale * btnScaleFinal), UnityEngine.Screen.height / (btnScale * btnScaleFinal));
		}
	}


	/// <summary>
	/// Either slides the panels in, or snaps them to their final places: boosters at (-410, -90)
	/// and info at (260, 0).
	/// </summary>
	void setPosition()
	{
		RectTransform transform = gameObject.GetComponent<RectTransform>();
		transform.position = new Vector3(0f, 0, 0f);

		if (Globals.ShowAnimation)
		{
			// A call during the slide starts it again, so only one slide moves the panels.
			if (showAnimation != null)
				Globals.field.StopCoroutine(showAnimation);
			showAnimation = Globals.field.StartCoroutine(ShowAnimation());
		}
		else
		{
			boosters.GetComponent<RectTransform>().anchoredPosition = new Vector3(-410, -90f, 0f);
			info.GetComponent<RectTransform>().anchoredPosition = new Vector2(260f, 0);
		}
	}

	/// <summary>
	/// The boosters move from x -200 to -410 at 400 units per second, then info moves from 0 to
	/// 260. The two slides run one after the other.
	/// </summary>
	IEnumerator ShowAnimation()
	{
		RectTransform boostRect = boosters.GetComponent<RectTransform>();
		boostRect.anchoredPosition = new Vector2(-200, -90f);

		RectTransform infoRect = info.GetComponent<RectTransform>();
		infoRect.anchoredPosition = new Vector2(0, 0f);

		while (boostRect.anchoredPosition.x > -410)
		{
			boostRect.anchoredPosition += new Vector2(-400 * Time.deltaTime, 0);

			yield return null;
		}
		// The last frame overshoots the target, so the position is set exactly here.
		boostRect.anchoredPosition = new Vector3(-410, -90f, 0f);

		while (infoRect.anchoredPosition.x < 260)
		{
			infoRect.anchoredPosition += new Vector2(400 * Time.deltaTime, 0);

			yield return null;
		}
		infoRect.anchoredPosition = new Vector2(260, 0);

		
		// Cleared so that later layout calls snap the panels instead of sliding them again.
		Globals.ShowAnimation = false;
	}

	#endregion

	/// <summary>
	/// A star is activated and its animation triggered only while it is still inactive, so each
	/// star plays once.
	/// </summary>
	public void SetScore()
	{
		for (int i = 0; i < Level.current.scoresStars.Length; i++)
		{
			if (Scores.current >= Level.current.scoresStars[i] && !starsList[i].transform.FindChild("star").gameObject.activeSelf)
			{
				starsList[i].transform.FindChild("star").gameObject.SetActive(true);
				starsList[i].transform.FindChild("star").gameObject.GetComponent<Animator>().SetTrigger("play");
			}
		}		

		tfScoreNum.text = Scores.current.ToString();

		float result = 0;
		// The bar fill is piecewise. Below star 1 it runs from 0.1 to 0.43, up to star 2 it runs
		// to 0.65, and up to star 3 it runs to 0.85; at star 3 or above it is full. With
		// thresholds 1000/2000/3000, a score of 1500 gives 0.43 + 0.5 * 0.22 = 0.54.
		if (maxScores != 0)
		{
			if (Scores.current < scoresLevels[0])
			{
				result = (0.1f + Scores.current / (float)scoresLevels[0] * 0.33f);
			}
			else if (Scores.current < scoresLevels[1])
			{
				// This branch is reached only when scoresLevels[1] is above scoresLevels[0], so
				// the divisor here, and in the next branch, is positive.
				result = 0.43f + (float)(Scores.current - scoresLevels[0]) / (float)(scoresLevels[1] - scoresLevels[0]) * 0.22f;
			}
			else if (Scores.current < scoresLevels[2])
			{
				result = 0.65f + (float)(Scores.current - scoresLevels[1]) / (float)(scoresLevels[2] - scoresLevels[1]) * 0.2f;
			}
			else
			{
				result = 1;
			}

			progress.fillAmount =  Mathf.Clamp(result, 0, 1);
		}
	}

	/// <summary>
	/// Levels with an id below 4 never get a booster offer. Later levels are offered the lolipop at
	/// NumberShowFirst moves and extra moves at NumberShowSecond moves, each at most once per game
	/// start. At 6 moves the offer is hidden in both orientations.
	/// </summary>
	public void SetMoves()
	{
		tfMovesNum.text = Level.moves.ToString();

		if (Level.current.id < 4)
		{
			return;
		}


		if (Level.moves == GameConfig.NumberShowFirst && GameConfig.ShowFirstBoost && !TaskManager.currentTask.isDone)
		{
			List<Booster> boosters = Booster.GetUnlockedBoosters(Level.current.taskType);
			foreach (Booster booster in boosters)
			{
				if (booster.id == Booster.ITEM_LOLIPOP)
				{
					boosterMain.Init(booster);
					MainGameVertical.Instance.boosterMain.Init(booster);
					GameConfig.ShowFirstBoost = false;
					break;
				}
			}
		}
		else if (Level.moves == GameConfig.NumberShowSecond && GameConfig.ShowSecondBoost && !TaskManager.currentTask.isDone)
		{
			List<Booster> boosters = Booster.GetUnlockedBoosters(Level.current.taskType);
			foreach (Booster booster in boosters)
			{
				if (booster.id == Booster.ITEM_EXTRA_MOVES && booster.AllowedOnLevel(Level.current.taskType))
				{
					boosterMain.Init(booster);
					MainGameVertical.Instance.boosterMain.Init(booster);
					GameConfig.ShowSecondBoost = false;
					break;
				}
			}
		}
		else if(Level.moves == 6)
		{
			boosterMain.gameObject.SetActive(false);
			MainGameVertical.Instance.boosterMain.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called every frame from Update. It writes text only during a timed score task.
	/// </summary>
	public void SetTimer()
	{
		if (TaskManager.currentTask is TaskReachScoreTime)
		{			
			tf_time.text = (TaskManager.currentTask as TaskReachScoreTime).timer.GetTimeString("MM:SS");
		}
	}

	/// <summary>
	/// Needs at least three thresholds, and Level.current.scoresStars must be no longer than
	/// starsList. Every star image is hidden so that SetScore can light them again.
	/// </summary>
	public void SetStars(long[] scoresStars, long max)
	{
		scoresLevels = scoresStars;
		maxScores = max;
		float[] result = {
			(float)scoresStars[0] / (float)maxScores,
			(float)scoresStars[1] / (float)maxScores,
			(float)scoresStars[2] / (float)maxScores
		};
		float padding = -1.5f;


		RectTransform rect = progress.GetComponent<RectTransform>();
		float xMin = rect.rect.x;
		float xMax = rect.rect.x + rect.rect.width;

		for (int i = 0; i < Level.current.scoresStars.Length; i++)
		{
			starsList[i].transform.FindChild("star").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The old icons are destroyed and five slots are built. Slot i is unlocked when i is below the
	/// unlocked count; otherwise it shows Booster.list[i] locked, so that list needs five entries.
	/// With 2 unlocked boosters, slots 0 and 1 are live and slots 2 to 4 are locked.
	/// </summary>
	public void UpdateBoostersInfo()
	{
		List<Booster> unlockedBoosters = Booster.GetUnlockedBoosters(Level.current.taskType, false);

		foreach (Transform item in boostersHolder.transform)
		{
			item.GetComponent<BoosterIcon>().DestroyObject();
		}

		int unlockedBoostersCount = unlockedBoosters.Count - 1;

		for (int i = 0; i < 5; i++)
		{
			
			GameObject booster = Instantiate(boosterPrefab);

			RectTransform rect = booster.GetComponent<RectTransform>();
			BoosterIcon boosterController = booster.GetComponent<BoosterIcon>();

			booster.transform.SetParent(boostersHolder.transform);
			// For i below 5 the modulo and the extra 45 have no effect, so slots sit at y 98, 13,
			// -72, -157 and -242.
			rect.anchoredPosition = (new Vector3(0, 98 - (i % 5) * 85 - (i >= 5 ? 45 : 0f)));
			rect.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			if (i > unlockedBoostersCount)
			{
				boosterController.booster = Booster.list[i];
				booster.GetComponent<BoosterIcon>()._Lock();
				continue;
			}

			boosterController.booster = unlockedBoosters[i];
			// This back link is the icon that SetActivatedBooster and UnsetActivatedBooster move
			// between parents.
			unlockedBoosters[i].item = boosterController;
			boosterController.Initialize(useState: true);

			if (!unlockedBoosters[i].AllowedOnLevel(Level.current.taskType))
			{
				boosterController.Deactivate();
				boosterController.boosterIcon.GetComponent<Animator>().enabled = false;
			}
		}
	}

	void Update()
	{
		SetTimer();
	}

	public void HideGame()
	{

	}

	/// <summary>
	/// The boosters shadow is forced off and then set by the last write, so it ends up matching
	/// visible, the same as the other shadows.
	/// </summary>
	public void SetShadow(bool visible)
	{
		shadow.ForEach(shad => shad.SetActive(visible));
		boosters.transform.FindChild("shadow").gameObject.SetActive(false);

		if (boosterShadow != null)
		{
			boosterShadow.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// Runs on every screen size event, so while Globals.ShowAnimation is still set, each event
	/// restarts the slide.
	/// </summary>
	public override void OnScreenSizeChanged()
	{
		setMenuScale();
		setPosition();
		try
		{
			// Only shown in landscape or on a square screen, and only once the game has started. The
			// scale and position above are applied even if this check throws and the exception is swallowed.
			if (StatusBar.Instance.isGameStarted)
				gameObject.SetActive(Screen.width >= Screen.height);
			else
				gameObject.SetActive(false);
		}
		catch (Exception) { }
	}
}
