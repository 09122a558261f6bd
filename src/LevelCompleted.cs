using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a completed level: its score and stars. The best score is kept in
/// Main.user.levelsHistory. Closing it goes back to the map; dialogsToClose are the other end-game
/// dialogs still open.
/// </summary>
public class LevelCompleted : Dialog
{
    static LevelCompleted _instance;

    public static LevelCompleted Instance
    {
        get
        {
            if (_instance == null)
                SetInstance(out _instance);
            return _instance;
        }
    }

    public static bool fromNextButton;
    public List<Dialog> dialogsToClose = new List<Dialog>();

    public Text tf_title;
    public Text tf_score;
    public Button buttonNext;
    public Text tf_buttonNext;
    GameObject[] stars;

    public override void Awake()
    {
        _instance = this;
        // Kept alive, so that the end-game dialogs it waits for stay listed.
        destroyable = false;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        stars = new GameObject[] { transform.FindChild("star1").gameObject, transform.FindChild("star2").gameObject, transform.FindChild("star3").gameObject };
        buttonNext.onClick.AddListener(Next);
        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("level_completed_title");
        tf_buttonNext.text = Localization.t("button_next");
    }

    public void InitInfo()
    {
        int score = (int)Scores.current;
        tf_score.text = score.ToString();
        int starsCount = Level.GetStarsCount(score);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starsCount);
        }
        fromNextButton = false;
        DialogManager.ShowDialog(this);
        // BoosterUnlocked looks for the level as the next one, so it runs before the record.
        BoosterUnlocked.Instance.InitInfo();

        List<int> history = Main.user.levelsHistory;
        if (Level.current.id > history.Count)
        {
            history.Add(score);
        }
        else
        {
            history[Level.current.id - 1] = Mathf.Max(history[Level.current.id - 1], score);
        }
        LocalStorage.Save();
    }

    void Next()
    {
        SoundCollection.PlaySound("sound_click_button");
        fromNextButton = true;
        DialogManager.HideDialog(this);
    }

    /// <summary>
    /// Back to the map. On a first completion the player's icon moves on to the next level.
    /// </summary>
    public override void OnHide()
    {
        StatusBar.Instance.isGameStarted = false;
        GameEvents.OnScreenSizeChanged();
        Globals.field.gameObject.SetActive(false);
        Map.Instance.SetVisible(true);
        Map.Instance.fromLevelCompleted = true;
        if (Level.current.firstTime && Level.current.id < Map.Instance.levelChipsList.Count)
        {
            IconMove.Instance.StartMove(Map.Instance.levelChipsList[Level.current.id - 1]);
        }
        GameEvents.EndGameDialogClosed();
    }

    public void ShowNextLevel(int id)
    {
        Map.Instance.levelChipsList[id - 1].OnClick();
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
