/*
 * Drives the portrait in-game HUD: Start finds its widgets by hierarchy path, subscribes to game
 * events and then reacts to them. When a level initializes, it stores the star thresholds, shows
 * the widgets that match the level's task type and rebuilds the booster row. Score changes light
 * stars and fill the progress bar, and Update refreshes the timer text every frame. Screen size
 * changes rescale and reposition the two panels, and show the HUD only once the game has started
 * and the screen is taller than wide. The shadow flag is shared state: while it is set, star
 * reveals are held back.
 */
using UnityEngine;
using System.Collections;
using ZalvazaLib;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MainGameVertical : Dialog
{
	public GameObject scoreStarPrefab;

	public GameObject 	 info;
	public GameObject    stars;
	/// <summary>
	/// Start fills this with exactly three stars, and SetScore and SetStars index it in step with
	/// Level.current.scoresStars, so levels are expected to have at most three thresholds.
	/// </summary>
	public List<GameObject> starsList = new List<GameObject>();
	public Image    progress;
	public Text     tfMovesNum, tfScoreNum, tfMoves, tfScore, tfLevelNumber;
	public GameObject scoresStarsObject;
	
	/// <summary>
	/// Indexed by task type in OnGameInitializedHandler: 0 reach score, 1 timed score, 2 collect
	/// items, 3 glasses, so at least four sprites are needed.
	/// </summary>
	public Sprite[] items;
	public Image mainIco, icoLevel;
	public SoundSettings menu;
	public GameObject boosters;
	
	public Image boostersHolder, targetScore, targetIngradients;
	public Text tfTarget;
	/// <summary>
	/// The star thresholds stored by SetStars, which SetScore uses as the boundaries of the
	/// progress bar's segments.
	/// </summary>
	private long[] scoresLevels;
	public Image moves;
	public Image timer, timerCircle;
	public Text tf_time;

    public Image boosterUseInfo;
    public Text tf_boosterUseInfo;

    private float upShiftBoosters;

	private float boostersOrigY;
	/// <summary>
	/// Handle of the running slide; it is started on Globals.field, so it must also be stopped
	/// through that object.
	/// </summary>
	private Coroutine showAnimation;

	public GameObject boosterPrefab;

	public IngradientTargetItem[] ingradientsList;
	public BlockerIngridient glassIngridient;

	public void SetBoosterInfo(bool visible, string text = "")
	{
		boosterUseInfo.gameObject.SetActive(visible);
		tf_boosterUseInfo.text = text;
	}

	/// <summary>
	/// Moves the booster's icon under shadow[1], the boosters panel's shadow, so it is drawn over
	/// the dimming; setting the shadow also holds back star reveals in SetScore.
	/// </summary>
	internal void SetActivatedBooster(Booster booster)
	{
		booster.item2.transform.SetParent(shadow[1].transform);

		SetShadow(true);
	}

	internal void UnsetActivatedBooster(Booster booster)
	{
		booster.item2.transform.SetParent(boostersHolder.transform);

		SetShadow(false);
	}



	/// <summary>
	/// Singleton implementation
	/// </summary>
	private static MainGameVertical _instance;
	/// <summary>
	/// Falls back to SetInstance if read before Start, and Start then overwrites the field with
	/// this component.
	/// </summary>
	public static MainGameVertical Instance
	{
		get
		{
			if (_instance == null)
			{
				SetInstance(out _instance);
			}
			
			return _instance;
		}
	}
	public override void Awake()
	{
		base.Awake();
		// Start, which does all the wiring, only runs on an active object, so the dialog forces
		// itself active here.
		gameObject.SetActive(true);
	}
	protected override void Start()
	{
		_instance = this;
		
		animatedShow = false;
		
		// Every lookup below depends on these exact child names; a renamed child makes the chained
		// .gameObject or GetComponent call throw.
		info    = gameObject.transform.FindChild("info").gameObject;
		stars 	 = info.transform.FindChild("stars").gameObject;

		starsList.Clear();
		// i runs 1 to 3, so index 0 holds ScoreStar_1, the star for the first threshold.
		for(int i = 1; i < 4; i++)
		{
			var star = stars.transform.FindChild("ScoreStar_" + i).gameObject;
			starsList.Add(star);
		}

		progress = info.transform.FindChild("progress").gameObject.GetComponent<Image>();
		tfScoreNum = info.transform.FindChild("scores/tfScoresNum").gameObject.GetComponent<Text>();
		tfScore = info.transform.FindChild("scores/tfScores").gameObject.GetComponent<Text>();
		moves = info.transform.FindChild("moves").gameObject.GetComponent<Image>();
		tfMovesNum = moves.transform.FindChild("tfMovesNum").gameObject.GetComponent<Text>();
		tfMoves = moves.transform.FindChild("tfMoves").gameObject.GetComponent<Text>();
		
		boosters = gameObject.transform.FindChild("boosters").gameObject;
		
		tfLevelNumber = boosters.transform.FindChild("LevelIco/LevelNumer").GetComponent<Text>();
		icoLevel = boosters.transform.FindChild("LevelIco/ico").GetComponent<Image>();
		boostersHolder = boosters.transform.FindChild("boostersHolder").GetComponent<Image>();

		targetScore = info.transform.FindChild("targetScore").gameObject.GetComponent<Image>();
		tfTarget = targetScore.transform.FindChild("tfTarget").gameObject.GetComponent<Text>();
		menu = boosters.transform.FindChild("menu").gameObject.gameObject.GetComponent<SoundSettings>();
		menu.Awake();

		glassIngridient = targetScore.transform.FindChild("ingradient1").GetComponent<BlockerIngridient>();

		boosterUseInfo = boosters.transform.FindChild("boosterUseInfo").GetComponent<Image>();
		tf_boosterUseInfo = boosterUseInfo.transform.FindChild("tf_discription").GetComponent<Text>();

		targetIngradients = info.transform.FindChild("targetIngradients").gameObject.GetComponent<Image>();
		ingradientsList = new [] {targetIngradients.transform.FindChild("ingradient1").GetComponent<IngradientTargetItem>(),
			targetIngradients.transform.FindChild("ingradient2").GetComponent<IngradientTargetItem>()
		};

		// Index 0 is the info panel's shadow and index 1 the boosters panel's, which
		// SetActivatedBooster relies on.
		shadow = new List<GameObject> {
			info.transform.FindChild("shadow").gameObject,
			boosters.transform.FindChild("shadow").gameObject,
        };
		
		// Привязка таймера
		timer = info.transform.FindChild("time").GetComponent<Image>();
		tf_time = timer.transform.FindChild("tfTimeNum").GetComponent<Text>();

		
		dialogName = GetType().Name;
		// Scaling and positioning need info and boosters, so these calls must stay after the
		// lookups above.
		setMenuScale();
		setPosition();
		
		SetShadow(false);
		SetBoosterInfo(false);
		
		progress.fillAmount = 0;

		var boostRect = boosters.GetComponent<RectTransform>();

		boostersOrigY = boostRect.position.y;

		GameEvents.OnScoresChange += SetScore;
        GameEvents.OnMovesChanged += SetMoves;
		GameEvents.OnGameInitialized += OnGameInitializedHandler;
		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
		// Applied at once so the layout and visibility match the current screen; before the game
		// starts this hides the HUD.
		OnScreenSizeChanged();

		GameEvents.OnLocanizationChanged += UpdateLocalization;
		UpdateLocalization();
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void UpdateLocalization()
	{
		tfMoves.text = Localization.t("info_game_moves");
		tfScore.text = Localization.t("info_game_score");
		tfTarget.text = Localization.t("goal");
	}

	protected override void setScale()
	{
        
    }

    private void OnGameInitializedHandler()
    {
        FieldBackground.instance.SetEpisodeBG();
        boosterMain.gameObject.SetActive(false);
		// The third threshold doubles as the maximum score.
		Instance.SetStars(Level.current.scoresStars, Level.current.scoresStars[2]);

        // Random.Range on ints excludes the upper bound, so this picks ingame_music1 or
        // ingame_music2.
        SoundCollection.PlayMusic("ingame_music" + UnityEngine.Random.Range(1, 3));

		// A task type not listed here leaves every widget as the previous level set it.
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
					targetScore.gameObject.SetActive(false);
					
					mainIco.sprite = items[1];
					icoLevel.sprite = items[1];
					
					targetIngradients.gameObject.SetActive(false);
				break;
				case TaskManager.Type.COLLECT_ITEMS:

					for (int i = 0; i < ingradientsList.Length; i++)
					{

						ingradientsList[i].gameObject.SetActive(true);
						ingradientsList[i].Initialize(i);

						// When the first ingredient has no goal left and none on the field (0 +
						// 0), the second slot takes the first slot's position so no gap shows.
						if (i == 1 && (TaskManager.currentTask as TaskCollectItems).ingradients[0] + (TaskManager.currentTask as TaskCollectItems).ingradientsOnField[0] == 0)
						{
							ingradientsList[i].GetComponent<RectTransform>().anchoredPosition = ingradientsList[0].defaultPosition;
						}
						else
							ingradientsList[i].GetComponent<RectTransform>().anchoredPosition = ingradientsList[i].defaultPosition;
					}

					mainIco.sprite = items[2];
					icoLevel.sprite = items[2];
					timer.gameObject.SetActive(false);
					moves.gameObject.SetActive(true);
					targetScore.gameObject.SetActive(false);
					targetIngradients.gameObject.SetActive(true);
				break;
				case TaskManager.Type.BLOW_ALL_GLASSES:
					timer.gameObject.SetActive(false);
					moves.gameObject.SetActive(true);
					targetScore.gameObject.SetActive(true);
					
					mainIco.sprite = items[3];
					icoLevel.sprite = items[3];

					glassIngridient.Init();
					targetIngradients.gameObject.SetActive(false);
				break;
				
			}
        
        tfLevelNumber.text = Level.current.id.ToString();
		
		UpdateBoostersInfo();
		}
	
	private void setMenuScale()
	{
		Transform popupBGTransform = gameObject.transform.FindChild("popupBG");
		Image popupBGImage = popupBGTransform.gameObject.GetComponent<Image>();
		// The popup background's design height is the reference, and both panels are scaled
		// uniformly by screen width over their design width, e.g. 1080 / 720 = 1.5.
		int startWidth = (int)popupBGImage.rectTransform.sizeDelta.y;
		float k = (float)Screen.height / startWidth;

		boosters.transform.localScale = new Vector3((float)Screen.width / boosters.GetComponent<RectTransform>().sizeDelta.x, 
		                                            (float)Screen.width / boosters.GetComponent<RectTransform>().sizeDelta.x, 1);
		info.transform.localScale = new Vector3((float)Screen.width / info.GetComponent<RectTransform>().sizeDelta.x,
		                                        (float)Screen.width / info.GetComponent<RectTransform>().sizeDelta.x, 1);

	}
	
	private void setPosition()
	{
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		rectTransform.position = new Vector3(0, 0, 0);
		int x = 0;
		int y = 0;
		
		if (!Globals.ShowAnimation) 
			{
				gameObject.transform.position = new Vector3(x, y, 0);
				boosters.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0);
            
				info.GetComponent<RectTransform>().anchoredPosition =  new Vector2(0, 0);
			}
		else
			{
				// Runs on the field's object, so the slide keeps going even if this dialog is
				// deactivated by OnScreenSizeChanged. A call during the slide starts it again, so
				// only one slide moves the panels.
				if (showAnimation != null)
					Globals.field.StopCoroutine(showAnimation);
				showAnimation = Globals.field.StartCoroutine(ShowAnimation());
			}
		
		
	}
	
	/// <summary>
	/// Boosters start 200 units low and rise at 200 units per second, about one second, then info
	/// descends the same way; clearing Globals.ShowAnimation makes later setPosition calls snap
	/// into place.
	/// </summary>
	IEnumerator ShowAnimation()
	{
		RectTransform boostRect = boosters.GetComponent<RectTransform>();
		boostRect.anchoredPosition = new Vector2(0, -200);
		
		RectTransform infoRect = info.GetComponent<RectTransform>();
		infoRect.anchoredPosition = new Vector2(0, 200);
		
		while(boostRect.anchoredPosition.y < 0)
		{
			boostRect.anchoredPosition += new Vector2(0, 200 * Time.deltaTime);
			yield return null;
		}
		// The last frame's step can overshoot, so the final position is set exactly.
		boostRect.anchoredPosition = new Vector3(0, 0, 0);

		while(infoRect.anchoredPosition.y > 0)
		{
			infoRect.anchoredPosition += new Vector2(0, -200 * Time.deltaTime);
			yield return null;
		}
		infoRect.anchoredPosition = new Vector2(0, 0);
		
		Globals.ShowAnimation = false;
	}
	
	/// <summary>
	/// Stars that are reached while the shadow is active are not revealed; they appear on the next
	/// score change once the shadow is gone.
	/// </summary>
	public void SetScore()
    {
		for(int i = 0; i < Level.current.scoresStars.Length; i++)
        {
			if(Scores.current >= Level.current.scoresStars[i] && !starsList[i].transform.FindChild("star").gameObject.activeSelf && !shadowActive)
            {
                starsList[i].transform.FindChild("star").gameObject.SetActive(true);
				starsList[i].transform.FindChild("star").gameObject.GetComponent<Animator>().SetTrigger("play");
            }
        }
		
		tfScoreNum.text = Scores.current.ToString();
		float score = 0;
		
		// maxScores is zero until SetStars runs, and until then the bar is left untouched.
		if(maxScores != 0)
		{
			
			// The bar maps four ranges: below the first threshold 0.1 to 0.43, first to second
			// 0.43 to 0.65, second to third 0.65 to 0.85, and 1 at or above the third. With
			// thresholds 1000, 2000 and 3000, a score of 1500 gives 0.43 + 0.5 * 0.22 = 0.54.
			if(Scores.current < scoresLevels[0])
			{
				score = 0.1f + (float)Scores.current / (float)scoresLevels[0] * 0.33f;
			}
			else if(Scores.current < scoresLevels[1])
				{
					score = 0.43f + (float)(Scores.current - scoresLevels[0]) / (float)(scoresLevels[1] - scoresLevels[0]) * 0.22f;
				}
			else if(Scores.current < scoresLevels[2])
				{
					score = 0.65f + (float)(Scores.current - scoresLevels[1]) / (float)(scoresLevels[2] - scoresLevels[1]) * 0.2f;
				}
			else
				{
					score = 1f;
				}
			
			progress.fillAmount = Mathf.Clamp(score, 
			                                  0, 
			                                  1);
		}
		
	}
    
	public void SetMoves()
    {
        tfMovesNum.text = Level.moves.ToString();
	}
	
	/// <summary>
	/// Runs every frame from Update and changes the text only in timed-score levels.
	/// </summary>
	public void SetTimer()
    {
		if(TaskManager.currentTask is TaskReachScoreTime)
        {
			tf_time.text = (TaskManager.currentTask as TaskReachScoreTime).timer.GetTimeString();
		}
	}

    /// <summary>
    /// Resets Scores.current to zero and hides every star, so it must run before the level's
    /// scoring starts; it also supplies the thresholds that SetScore needs.
    /// </summary>
    public void SetStars(long[] scoresStars, long max)
    {
		this.scoresLevels = scoresStars;
		this.maxScores = max;
		
		Scores.current = 0;
		float[] levelScores = 
		{
			(float)scoresStars[0] / (float)maxScores,
			(float)scoresStars[1] / (float)maxScores,
			(float)scoresStars[2] / (float)maxScores
		};
		
		float firstPoint = -1.5f;
		
		RectTransform p_RT = progress.GetComponent<RectTransform>();
		// Угловая точка вдоль прогрессбара
		float progress_EdgePoint_X = p_RT.rect.x;
		// Конечная точка вдоль прогрессбара
		float progress_EndPoint_X = p_RT.rect.x + p_RT.rect.width;
		
		for(int i = 0; i < Level.current.scoresStars.Length; i++)
        {
			starsList[i].transform.FindChild("star").gameObject.SetActive(false);
        }
    }

	public void SetStarsShadow(bool active)
	{
		
	}

	/// <summary>
	/// Rebuilds the row from scratch with five icons. The first Count slots get the unlocked
	/// boosters in list order, and later slots show Booster.list[i] locked, so the unlocked
	/// boosters are assumed to come first in Booster.list. With more than five unlocked boosters,
	/// only five are shown.
	/// </summary>
	public void UpdateBoostersInfo()
	{

		var unlockedBoosters = Booster.GetUnlockedBoosters(Level.current.taskType);

		SetBoostersView(unlockedBoosters.Count <= 3);

		foreach(Transform child in boostersHolder.transform)
			child.GetComponent<BoosterIcon>().DestroyObject();

		int startIndex = unlockedBoosters.Count - 1;

		for(int i = 0; i < 5; ++i)
		{
			GameObject booster = (GameObject) Instantiate(boosterPrefab);
			var rectTransform = booster.GetComponent<RectTransform>();
			var boosterIco = booster.GetComponent<BoosterIcon>();
		
			booster.transform.SetParent(boostersHolder.transform);
			
			
			// i / 6 is always 0 for five icons, so they form one row at x = 98, 173, 248, 323 and
			// 398 with y = 22.
			rectTransform.localPosition = new Vector3(((98+(i%6)*75)), (22+((i/6)*84)));
            rectTransform.localScale = new Vector3(0.8f, 0.8f, 1);
            if(i> startIndex)
			{
				boosterIco.booster = Booster.list[i];
				boosterIco._Lock();
				continue;
			}
			
			boosterIco.booster = unlockedBoosters[i];
			
			// Links the booster back to its icon, which SetActivatedBooster and
			// UnsetActivatedBooster move between parents.
			unlockedBoosters[i].item2 = boosterIco;
			
			boosterIco.Initialize(true);
			
			// An unlocked booster that is not allowed on this task type stays visible but is
			// deactivated, and its animation is stopped.
			if(!unlockedBoosters[i].AllowedOnLevel(Level.current.taskType))
			{
				boosterIco.Deactivate();
				boosterIco.boosterIcon.GetComponent<Animator>().enabled = false; 
				continue;
			}
		}
		
	}

	private void SetBoostersView(bool small)
	{

		var boosterFrameRect = boosters.GetComponent<RectTransform>();
	}

    private void Update()
    {
		SetTimer();
    }
	
	public void HideGame()
    {
    }

	public List<GameObject> shadow;
	public Button buttonOff;
	public BoosterMenu boosterMain;
	public long maxScores;
	public bool shadowActive = false;

	/// <summary>
	/// shadowActive is the flag SetScore checks before revealing a star.
	/// </summary>
	public void SetShadow(bool visible)
	{
		shadowActive = visible;
		SetStarsShadow(visible);
		shadow.ForEach(shad => shad.SetActive(visible));
	}
	
	/// <summary>
	/// Also restarts the slide if it is still running. Once the game has started, the HUD shows
	/// only in portrait, when the screen is taller than wide; before that it stays hidden.
	/// </summary>
	public override void OnScreenSizeChanged()
	{
		setMenuScale();
		setPosition();
		
		if(StatusBar.Instance.isGameStarted)
		{
			gameObject.SetActive(Screen.width < Screen.height);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
