using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's start: its number and goal. Play builds the level and opens the game.
/// </summary>
public class LevelStart : Dialog
{
    static LevelStart _instance;

    public static LevelStart Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    /// <summary>
    /// The pending opening of the next level after a level was completed.
    /// </summary>
    public static SimpleTimer nextLevelTimer;

    public Text tf_title;
    public Text tf_goal;
    public Button buttonPlay;
    public Text tf_buttonPlay;
    int levelId;

    public override void Awake()
    {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonClose.onClick.AddListener(Close);
        buttonPlay.onClick.AddListener(Play);
        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        tf_buttonPlay.text = Localization.t("button_play");
    }

    public void InitInfo(int levelId)
    {
        SimpleTimer.RemoveTimer(nextLevelTimer);
        this.levelId = levelId;
        LevelInfo level = LevelsData.getLevel(levelId);
        tf_title.text = Localization.t("level_start_title", levelId);
        tf_goal.text = Localization.t("goal_" + level.taskType, level.scoresStars[0], level.timeCount);
        HighScores.Instance.InitInfo();
        DialogManager.ShowDialog(this);
    }

    void Close()
    {
        HighScores.Instance.HideThis();
    }

    /// <summary>
    /// Leaves the map for the game. The level is built on the next frame, once the info panels
    /// have started: its moves and time, its task and its field.
    /// </summary>
    void Play()
    {
        SoundCollection.PlaySound("sound_click_button");
        HighScores.Instance.HideThis();
        DialogManager.HideDialog(this);
        Map.Instance.SetVisible(false);
        Map.Instance.fromLevelCompleted = false;
        Globals.field.gameObject.SetActive(true);
        Globals.gameType = GameType.Game;
        Globals.ShowAnimation = true;
        StatusBar.Instance.isGameStarted = true;
        // Both panels are made by the first level. The one that fits the screen shows.
        MainGame mainGame = MainGame.Instance;
        MainGameVertical mainGameVertical = MainGameVertical.Instance;
        GameEvents.OnScreenSizeChanged();
        SimpleTimer.SetTimeout(StartGame, 0);
    }

    void StartGame()
    {
        Level.Initialize(levelId);
        Scores.current = 0;
        GameEvents.OnScoresChange();
        TaskManager.CreateTask(Level.current);
        Globals.endGameInitialized = false;
        Globals.gameEndingStarted = false;
        // A tutorial level's key seeds its field, so the allowed swap makes the line its step shows.
        int key = Tutorial.GetKey(levelId);
        if (key != -1)
        {
            Globals.rand = new MTRandom(key);
        }
        Globals.field.CreateField(Level.current);
        GameEvents.OnGameInitialized();
        Tutorial.Instance.InitInfo();
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
