/*
 * Runs a guided, one-time tutorial overlay on the game board for levels 1 to 6. Initialize gathers
 * six step objects from child transforms and gives each the cells to reveal and the two cells the
 * player may switch. InitInfo maps the current level to a step and shows the dialog only when that
 * step is not yet recorded as done and the level is the next unplayed one. HighlightCells darkens
 * the whole field except a chosen set of cells, and HideCellsShadow undoes it. SetNextStep, the
 * skip button and the tap on the background all lead to EndTutorial, which records completion,
 * clears the shading and hides the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tutorial : Dialog {

	/// <summary>
	/// Set by Initialize and cleared by DestroyDialog; the Instance getter falls back to
	/// SetInstance while it is null.
	/// </summary>
	private static Tutorial _instance;
	public Image popupBG;
	public Button tabButton;
	public Button buttonSkip;
	/// <summary>
	/// Outer index is the step (level id minus one), inner index the sub-step; each inner list
	/// holds one element.
	/// </summary>
	public List<List<TutorialStep>> steps;
	/// <summary>
	/// 3x3 scratch grid for HighlightCells, indexed [dx + 1][dy + 1]. It is static because
	/// HighlightCells is static, and it is allocated in Initialize, so Initialize must run before
	/// any highlighting.
	/// </summary>
	private static bool[][] sides;

    public static Tutorial Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

	public int currentSubStep = 0;
	/// <summary>
	/// Stays -1 after InitInfo when the level has no tutorial step.
	/// </summary>
	public int currentStep = 0;
	/// <summary>
	/// Reference height for setScale: the root is scaled by Screen.height / width.
	/// </summary>
	public float width;
    /// <summary>
    /// Left empty so the base Awake does not run; setup happens in Initialize instead.
    /// </summary>
    public override void Awake()
    {

    }

    public override void Initialize()
	{
		_instance = this;
		animatedShow = false;

        popupBG = gameObject.transform.FindChild("popupBG").gameObject.GetComponent<Image>();
        // Taken from the same popupBG child as the image, so a tap anywhere on the background goes
        // to OnTapButtonClick.
        tabButton = gameObject.transform.FindChild("popupBG").gameObject.GetComponent<Button>();
        buttonSkip = gameObject.transform.FindChild ("buttonSkip").gameObject.GetComponent<Button>();

        tabButton.onClick.AddListener(OnTapButtonClick);
        buttonSkip.onClick.AddListener(EndTutorial);

		steps = new List<List<TutorialStep>>();

		             
		steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial1_1").GetComponent <TutorialStep>() });
		steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial2_1").GetComponent <TutorialStep>() });
		steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial3_1").GetComponent <TutorialStep>() });
        steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial4_1").GetComponent <TutorialStep>() });
        steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial5_1").GetComponent <TutorialStep>() });
        steps.Add( new List<TutorialStep>() { transform.FindChild ("tutorial6_1").GetComponent <TutorialStep>() });

		List<Vector2> cellsList;
		List<Vector2> allowList;

		// cellsList holds the cells left uncovered; allowList holds the two cells whose balls the
		// step allows to switch.
		cellsList = new List<Vector2>() { new Vector2(2, 2),new Vector2(3, 2), new Vector2(3, 3), new Vector2(3, 4) };
		allowList = new List<Vector2>() { new Vector2(2, 2), new Vector2(3, 2) };
		steps [0] [0].Initialize (cellsList, allowList, false);

		cellsList = new List<Vector2>() { new Vector2(1, 5),new Vector2(2, 5), new Vector2(3, 5), new Vector2(4, 5), new Vector2(2, 4) };
		allowList = new List<Vector2>() { new Vector2(2, 5), new Vector2(2, 4) };
		steps [1] [0].Initialize (cellsList, allowList, false);

		cellsList = new List<Vector2>() { new Vector2(5, 4),new Vector2(6, 4), new Vector2(7, 4), new Vector2(8, 4),new Vector2(6, 5),new Vector2(6, 6) };
		allowList = new List<Vector2>() { new Vector2(5, 4), new Vector2(6, 4) };
		steps [2] [0].Initialize (cellsList, allowList, false);

		cellsList = new List<Vector2>() { new Vector2(2, 2),new Vector2(3, 2),new Vector2(4, 3),new Vector2(4, 2),new Vector2(5, 2),new Vector2(6, 2) };
		allowList = new List<Vector2>() { new Vector2(4, 3), new Vector2(4, 2) };
		steps [3] [0].Initialize (cellsList, allowList, false);

		cellsList = new List<Vector2>() { new Vector2(6, 3), new Vector2(6, 2) };
		allowList = new List<Vector2>() { new Vector2(6, 3), new Vector2(6, 2) };
		steps [4] [0].Initialize (cellsList, allowList, false);

		cellsList = new List<Vector2>() { new Vector2(6, 5), new Vector2(3, 6), new Vector2(3, 5), new Vector2(3, 4), new Vector2(4, 6), new Vector2(4, 5), new Vector2(4, 4), new Vector2(5, 6), new Vector2(5, 5), new Vector2(5, 4) };
		allowList = new List<Vector2>() { new Vector2(5, 5), new Vector2(6, 5) };
		steps [5] [0].Initialize (cellsList, allowList, false);

		sides = new bool[][] { new bool[3], new bool[3], new bool[3]};

		// Both subscriptions are removed in DestroyDialog.
		GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        // Runs last, after the steps and the sides grid exist.
        base.Initialize();
    }

    public void UpdateLocalization()
    {
        (buttonSkip.transform.Find("textFieldNext").GetComponent<Text> ()).text = Localization.t("button_tutorial_skip");
    }

	/// <summary>
	/// Kept empty, so resizing only rescales and resizes the root.
	/// </summary>
	protected override void setCenterPos()
	{
	}

    protected override void setScale()
    {
		Transform popupBG = gameObject.transform.FindChild ("popupBG");
		Image bgImage = popupBG.gameObject.GetComponent<Image> ();
        RectTransform localRect = GetComponent<RectTransform>();
        
        // Example: a 1080x1920 screen with width 960 gives firstScale 2, so sizeDelta becomes
        // (540, 960) and the scaled rect covers the screen exactly.
        float firstScale = Screen.height/width;
        localRect.localScale = new Vector3(firstScale, firstScale, 1);

		localRect.sizeDelta = new Vector2 (Screen.width / firstScale, Screen.height / firstScale);

        localRect.anchoredPosition = new Vector3(0, 0, 1);
}

    public override void OnScreenSizeChanged()
    {
		setCenterPos ();
		setScale ();
	}

	private void OnTapButtonClick()
	{
		// Steps not flagged tapStep ignore taps on the background.
		if(steps[currentStep][currentSubStep].tapStep) {
			steps[currentStep][currentSubStep].Done();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Maps level ids 1 to 6 onto steps 0 to 5; any other id leaves currentStep at -1.
	/// </summary>
	public void InitInfo() {
		currentStep = -1;
		switch (Level.current.id) {
		case 1:
			currentStep = 0; currentSubStep = 0;
			break;
		case 2:
			currentStep = 1; currentSubStep = 0;
			break;
		case 3:
			currentStep = 2; currentSubStep = 0;
			// EndTutorial adds one entry per completed step, so a count of at most currentStep
			// means this step is not done. Example: count 2, step 2 means not done.
			if (Main.user.tutorial.Count <= currentStep) {
				Cell.GetCell (new Vector2 (6, 6)).ball = Cell.GetCell (new Vector2 (6, 6)).ball.ChangeColor (4);
				Cell.GetCell (new Vector2 (6, 5)).ball = Cell.GetCell (new Vector2 (6, 5)).ball.ChangeColor (4);
				Cell.GetCell (new Vector2 (7, 4)).ball = Cell.GetCell (new Vector2 (7, 4)).ball.ChangeColor (4);
			}
			break;
		case 4:
			currentStep = 3; currentSubStep = 0;
			break;
		case 5:
			currentStep = 4; currentSubStep = 0;
			if (Main.user.tutorial.Count <= currentStep) {
				// Turns the balls on the step's two allowed cells into stripped and wrapped types
				// before the step starts.
				Cell.GetCell (steps [4] [0].allowedSwitch[0]).ball = (Cell.GetBall (steps [4] [0].allowedSwitch[0])).ChangeType (Ball.Type.STRIPPED);
				Cell.GetCell (steps [4] [0].allowedSwitch[1]).ball = (Cell.GetBall (steps [4] [0].allowedSwitch[1])).ChangeType (Ball.Type.WRAPPED);
			}
			break;
		case 6:
			currentStep = 5; currentSubStep = 0;
			break;
		}

		// Needs a step for this level, not yet done, and a level id one above the number of played
		// levels. Example: 4 levels in history and level 5 passes.
		if (currentStep != -1 && Main.user.tutorial.Count <= currentStep && Level.current.id == Main.user.levelsHistory.Count + 1) { 
			StartTutorial ();
			MainGame.Instance.SetShadow (true);
			MainGameVertical.Instance.SetShadow (true);
			DialogManager.ShowDialog (this);
			// Hides the dialog manager's shadow once the dialog is shown; the board shading takes
			// its place.
			DialogManager.shad.SetActive(false);
		} 
		else { 
			Globals.@field.foregroundShadow.SetActive(false);
		}

    }

	/// <summary>
	/// Deactivates every step object first, then starts only the current one, so no earlier step
	/// stays visible.
	/// </summary>
	private void StartTutorial()
	{
		steps.ForEach (stepsList => {
			stepsList.ForEach (step => {
				step.gameObject.SetActive(false);
			});
		});


		steps[currentStep][currentSubStep].StartStep(currentStep, currentSubStep);
		steps [currentStep] [currentSubStep].SetSkip (EndTutorial);

	}

	public static void HighlightCells(List<Vector2> cellsList) {
		Globals.@field.foregroundShadow.SetActive (true);

		for (int i = 0; i < GameConfig.FIELD_SIZE; i++) {
			for (int j = 0; j < GameConfig.FIELD_SIZE; j++) {
				// First pass shades every cell and disables every ball collider so nothing can be
				// touched.
				Cell.GetCell (i, j).graphic.SetShadow (true);
				if (Cell.GetBall (i, j) != null) {
                    Cell.GetBall(i, j).GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}

		foreach (Vector2 loc in cellsList) {
			Cell.GetCell (loc).graphic.SetShadowCellOff ();
		}

		foreach (Vector2 loc in cellsList) {

			// Direction order is left, right, up, down; the index i picks the edge passed to
			// SetShadowInOff, so reordering changes which edge is opened.
			Vector2[] ss = new Vector2[] {
				new Vector2 (-1, 0),
				new Vector2 (1, 0),
				new Vector2 (0, 1),
				new Vector2 (0, -1)
			};

			for (int i = 0; i < ss.Length; i++) {
				Vector2 s = ss [i];
				if (cellsList.Contains (new Vector2 (loc.x + s.x, loc.y + s.y))) {
					Cell.GetCell (loc).graphic.SetShadowInOff (i);
				}
			}

			if (Cell.GetBall (loc) != null) {
				// Only balls inside the highlighted set get their colliders back.
				Cell.GetBall (loc).GetComponent<BoxCollider2D> ().enabled = true;
			}
		}

		// Last pass handles cells outside the set whose isWhole is false, opening outer corners
		// that touch the set.
		for (int i = 0; i < GameConfig.FIELD_SIZE; i++) {
			for (int j = 0; j < GameConfig.FIELD_SIZE; j++) {

				if (!cellsList.Contains (new Vector2 (i, j))) {

					var cell = Cell.GetCell (i, j);
					if (!cell.isWhole) {
						for (int x = -1; x <= 1; x++) {
							for (int y = -1; y <= 1; y++) {
								sides [x + 1] [y + 1] = false;
								if (cellsList.Contains (new Vector2 (i + x, j + y))) {
									sides [x + 1] [y + 1] = true;
								}
							}
						}

						// sides[0][0], sides[0][1] and sides[1][0] are the neighbours at (-1,-1),
						// (-1,0) and (0,-1); all three highlighted opens corner (2, 0).
						if (sides [0] [0] && sides [0] [1] && sides [1] [0]) {
							cell.graphic.SetShadowOutOff (2, 0);
						}
						if (sides [0] [2] && sides [1] [2] && sides [0] [1]) {
							cell.graphic.SetShadowOutOff (0, 0);
						}

						if (sides [2] [0] && sides [1] [0] && sides [2] [1]) {
							cell.graphic.SetShadowOutOff (2, 2);
						}
						if (sides [2] [2] && sides [2] [1] && sides [1] [2]) {
							cell.graphic.SetShadowOutOff (0, 2);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reverses HighlightCells for the whole field: removes all shading and re-enables every ball
	/// collider.
	/// </summary>
	public static void HideCellsShadow()
	{
        Globals.@field.foregroundShadow.SetActive (false);

		for (int i = 0; i < GameConfig.FIELD_SIZE; i++) {
			for (int j = 0; j < GameConfig.FIELD_SIZE; j++) {
					Cell.GetCell (i, j).graphic.SetShadow (false);
					if (Cell.GetBall (i, j) != null) {
						Cell.GetBall (i, j).GetComponent<BoxCollider2D> ().enabled = true;
					}
			}
		}
	}

	/// <summary>
	/// Returns a fixed number for level ids 1 to 6 and 55, and -1 for any other id.
	/// </summary>
	internal static int GetKey(int levelId)
	{
		if (levelId == 1) {
			return 147;
		}
		if (levelId == 2) {
			return 5212;
		}
		if (levelId == 3) {
			return 7895;
		}
		if (levelId == 4) {
			return 1604;
		}
		if (levelId == 5) {
			return 332;
		}
		if (levelId == 6) {
			return 280;
		}
		if (levelId == 55) {
			return 39;
		}


		return -1;
	}


	/// <summary>
	/// With one sub-step per step, this always ends the tutorial.
	/// </summary>
	internal void SetNextStep()
	{
		if (steps[currentStep].Count > currentSubStep + 1) {
			currentSubStep++;
			StartTutorial ();
		} 
		else {
			EndTutorial ();
		}
	}

	public void EndTutorial()
	{
		SoundCollection.PlaySound ("sound_click_button");
		// Records the step only once, so skipping again or replaying adds nothing.
		if (Main.user.tutorial.Count <= currentStep) {
			Main.user.tutorial.Add (1);
			LocalStorage.Save ();
		}
		steps[currentStep][currentSubStep].DestroyObject();
		HideCellsShadow ();

        MainGame.Instance.SetShadow (false);
        MainGameVertical.Instance.SetShadow (false);
		// Replaces the field's allowedSwitches with an empty list.
		Globals.@field.allowedSwitches = new List<Ball> ();

		Globals.tutorialTapStep = false;

		DialogManager.HideDialog(this);
	}

    /// <summary>
    /// Clears the singleton so the next Instance access goes through SetInstance again.
    /// </summary>
    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        GameEvents.OnScreenSizeChanged -= OnScreenSizeChanged;
		Globals.tutorialTapStep = false;
		_instance = null;
        base.DestroyDialog();
    }
}
