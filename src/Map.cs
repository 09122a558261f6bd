/*
 * Builds and runs the scrollable level map. Awake looks up child objects by name, scales the root
 * so the design width fills the screen, collects the numbered level chips and episode unlock
 * items, and subscribes to game and login events. Scrolling drives LateUpdate, which moves the
 * background and hides chips outside the visible band. When the end-game dialog closes, the map
 * schedules the next level or the ask-friends unlock dialog. AddUnlock collects friend ids per
 * episode and unlocks the episode at three, and UpdateEpisodes redraws the avatars and coins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class Map : MonoBehaviour
{

    /// <summary>
    /// Set only in Awake, so Instance returns null until the map has woken.
    /// </summary>
    private static Map _instance;

    /// <summary>
    /// Design width that setScale divides into the screen width, e.g. Screen.width 1080 with width
    /// 720 gives a scale of 1.5.
    /// </summary>
    public int width;
    public int height;

    public Button buttonDailyBonusIdle;

    public Image statusBarBG = null;
    public Image heart = null;
    public Image envelope = null;
    public Image coin = null;
    public Text textFieldLivesCount = null;
    public Text textFieldValue = null;

    public Image scrollView;
    public Image mapPic;
    public Image stars;
    public Text textFieldLevelId;
    public Image levelChip;
    public RectTransform arrowAnim;
    public Transform levelChips;
    public Transform episodesTransform;

    public bool pointSaved = false;
    public Vector3 mousePositionClick = new Vector3();
    public Vector3 positionClick = new Vector3();

    public List<LevelChip> levelChipsList = new List<LevelChip>();
    public List<EpisodeUnlockItem> episodes = new List<EpisodeUnlockItem>();
    /// <summary>
    /// Last level of each episode. The episode with id n waits behind episodeEndLevels[n-1], so
    /// episode 2 is gated by level 20 and episode 3 by level 35.
    /// </summary>
    public List<int> episodeEndLevels = new List<int>(new int[] { 10, 20, 35, 50, 65, 80, 95, 110, 125 });
    public List<int> blockers = new List<int>(new int[] { 20, 35, 50, 65, 80, 95, 110 });
    public static Map Instance
    {
        get
        {
            return _instance;
        }
    }
    public EpisodeUnlockItem currentEpisode;
    public bool fromLevelCompleted = false;
    public Text tf_comingSoon;
    public ScrollRect scrollRect;
    public MapEpisodesBG mapBG;
    bool optimization;
    /// <summary>
    /// Last vertical scroll position handled by LateUpdate, so chips are only re-culled when the
    /// scroll actually moves.
    /// </summary>
    float lastNormalizedPosition;
    void Awake()
    {
        _instance = this;
        // Each lookup assumes the named child exists; a missing child makes the chained
        // GetComponent throw.
        scrollView = transform.FindChild("scrollView").GetComponent<Image>();
        mapPic = scrollView.transform.FindChild("mapPic").GetComponent<Image>();
        levelChips = mapPic.transform.FindChild("levelChips").GetComponent<Transform>();
        episodesTransform = mapPic.transform.FindChild("episodes").GetComponent<Transform>();

        UpdateLevelChips();
        arrowAnim = levelChips.transform.FindChild("arrowAnim").GetComponent<RectTransform>();
        GameEvents.EndGameDialogClosed += EndGameDialogClosedHandler;

        // Ежедневный бонус
        buttonDailyBonusIdle = gameObject.transform.FindChild("buttonDailyBonusIdle").gameObject.GetComponent<Button>();

        // Must run before the line below, because setScale writes the scrollView localPosition
        // that it reads.
        setScale();

        RectTransform scrollrect = scrollView.GetComponent<RectTransform>();
        // Aligns the map picture against the freshly sized scroll view by mirroring its local y.
        mapPic.transform.localPosition = new Vector3(mapPic.transform.localPosition.x, -scrollrect.localPosition.y, mapPic.transform.localPosition.z);

        buttonDailyBonusIdle.onClick.AddListener(ShowDailyBonus);

        GameEvents.OnDailyBonusClaimed += OnDailyBonusClaimedHandler;

        // Reads levelChip1, levelChip2, ... until the first missing number, so list index k holds
        // the chip numbered k+1.
        int i = 1;
        while (levelChips.gameObject.transform.FindChild("levelChip" + i) != null)
        {
            LevelChip temp = levelChips.gameObject.transform.FindChild("levelChip" + i).GetComponent<LevelChip>();
            levelChipsList.Add(temp);
            temp.Initialize(i);
            i++;
        }
        // Episode items start at EpisodeUnlock2 and take their number as id, so episodes[k].id is
        // k+2.
        i = 2;
        while (episodesTransform.gameObject.transform.FindChild("EpisodeUnlock" + i) != null)
        {
            EpisodeUnlockItem temp = episodesTransform.gameObject.transform.FindChild("EpisodeUnlock" + i).GetComponent<EpisodeUnlockItem>();
            temp.id = i;
            temp.Initialize();
            episodes.Add(temp);
            i++;
        }
        GameEvents.OnScreenSizeChanged += OnScreenSizeChanged;
        // Called once right after subscribing so the layout is correct before any resize event
        // fires.
        OnScreenSizeChanged();

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();

        FacebookController.onConnectSuccess += onConnectSuccess;
    }
    /// <summary>
    /// Focuses the chip at index levelsHistory.Count, e.g. 12 history entries focus levelChip13.
    /// </summary>
    public void onConnectSuccess()
    {
        Instance.SetFocus(Main.user.levelsHistory.Count);
    }
    void UpdateLocalization()
    {
        tf_comingSoon.text = Localization.t("map_coming_soon");
    }
    public void ShowDailyBonus()
    {
        DailyBonus.Instance.InitInfo();
    }

    public void OnScreenSizeChanged()
    {
        setScale();
        mapBG.Resize();
        // Clamping waits 0.1 s, after setScale and the background resize have taken effect.
        SimpleTimer.SetTimeout(AlignMap, 0.1f);
    }
    /// <summary>
    /// Clamps the map's anchored y to the range from -(mapHeight - viewHeight) to 0, e.g. map 5000
    /// and view 1000 turn -4500 into -4000. The lower bound is checked second, so it wins when the
    /// map is shorter than the view.
    /// </summary>
    void AlignMap()
    {
        if (mapPic.rectTransform.anchoredPosition.y > 0)
        {
            mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, 0);
        }
        if (mapPic.rectTransform.anchoredPosition.y < -mapPic.rectTransform.sizeDelta.y + scrollView.rectTransform.sizeDelta.y)
        {
            mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, -mapPic.rectTransform.sizeDelta.y + scrollView.rectTransform.sizeDelta.y);
        }
    }

    internal void BlowCoins()
    {
        currentEpisode.BlowCoins();
    }

    void EndGameDialogClosedHandler()
    {
        // Level 125 gets neither a next-level timer nor an unlock prompt, only a chip refresh.
        // Level 10, and an episode end whose next episode is already unlocked, count as ordinary
        // levels here. Other episode ends (20, 35, ...) open the ask-friends dialog after 3 s. The
        // next level opens after 3 s on a first completion and after 2.5 s otherwise.
        if (LevelCompleted.Instance.dialogsToClose.Count == 0 && fromLevelCompleted && Level.current.id != 125)
        {
            // IndexOf(id)+1 turns an end level into the id of the episode it gates, e.g. level 35
            // has index 2, giving episode 3.
            if (!Instance.episodeEndLevels.Contains(Level.current.id) || Level.current.id == 10 || Main.user.unlockedEpisodes.Contains(Instance.episodeEndLevels.IndexOf(Level.current.id) + 1))
            {
                // The next-level timer is only scheduled when the player left the result screen
                // through the next button. Its handle is kept in LevelStart.nextLevelTimer.
                if (LevelCompleted.fromNextButton)
                    LevelStart.nextLevelTimer = SimpleTimer.SetTimeout<int>(LevelCompleted.Instance.ShowNextLevel, Level.current.firstTime ? 3f : 2.5f, Level.current.id + 1);
            }
            else
            {
                UnlockMoreLevelsAskFriends.unlockMoreLevelsTimer = SimpleTimer.SetTimeout(UnlockMoreLevelsAskFriends.Instance.InitInfo, 3f);
            }
            UpdateLevelChips();
        }
        else if (Level.current.id == 125)
        {
            UpdateLevelChips();
        }
    }
    public void UpdateLevelChips()
    {
        int maxLevelInMap = Main.user.levelsHistory.Count + 1 > levelChipsList.Count ? levelChipsList.Count : Main.user.levelsHistory.Count+1;
        
        for (int i = 0; i < levelChipsList.Count; i++)
        {
            LevelChip temp = levelChipsList[i];
            temp.UpdateChip();
        }
    }
    
    /// <summary>
    /// Does nothing until at least 20 levels are in the history. It indexes episodes by
    /// unlockedEpisodes.Count, so unlocked episodes are taken to be the leading entries of the
    /// list.
    /// </summary>
    public void UpdateEpisodes()
    {
        if(Main.user.levelsHistory.Count>= episodeEndLevels[1])
        {
            int index = 0;
            int episodeIndex = Main.user.unlockedEpisodes.Count;
            // Shows the avatars collected so far for the next locked episode only while the player
            // sits exactly on its gate level, e.g. 1 unlocked episode and 35 levels give
            // episodes[1]. Levels 10 and GameConfig.LEVELS_COUNT are excluded.
            if (episodeEndLevels[episodeIndex + 1] == Main.user.levelsHistory.Count&& Main.user.levelsHistory.Count!= 10  && Main.user.levelsHistory.Count != GameConfig.LEVELS_COUNT)
            {
                episodes[episodeIndex].mapIconGrey1.gameObject.SetActive(false);
                episodes[episodeIndex].mapIconGrey2.gameObject.SetActive(false);
                episodes[episodeIndex].mapIconGrey3.gameObject.SetActive(false);
                index = 0;
                foreach (string sid in episodes[episodeIndex].sids)
                {
                    episodes[episodeIndex].avatars[index].gameObject.SetActive(true);
                    // index++ pairs each sid with the next avatar slot, in the order the sids were
                    // added.
                    FacebookInterface.Instance.LoadImage(sid, episodes[episodeIndex].avatarImages[index++]);
                }
            }
            for (int j = 0; j < Main.user.unlockedEpisodes.Count; j++)
            {
                index = 0;
                episodes[j].mapIconGrey1.gameObject.SetActive(false);
                episodes[j].mapIconGrey2.gameObject.SetActive(false);
                episodes[j].mapIconGrey3.gameObject.SetActive(false);
                // Episodes unlocked with three friends show their avatars. Any other unlocked
                // episode swaps its plus icons for coins.
                if (episodes[j].sids.Count == 3)
                {
                    foreach (string sid in episodes[j].sids)
                    {
                        episodes[j].avatars[index].gameObject.SetActive(true);
                        FacebookInterface.Instance.LoadImage(sid, episodes[j].avatarImages[index++]);
                    }
                }
                else
                {
                    episodes[j].mapIconPlus1.gameObject.SetActive(false);
                    episodes[j].mapIconPlus2.gameObject.SetActive(false);
                    episodes[j].mapIconPlus3.gameObject.SetActive(false);
                    episodes[j].coin1.gameObject.SetActive(true);
                    episodes[j].coin2.gameObject.SetActive(true);
                    episodes[j].coin3.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Targets the next locked episode and ignores the call unless the player's level count equals
    /// that episode's gate level. Example: with nothing unlocked, episodes[0] (id 2) accepts sids
    /// only at exactly 20 levels. A duplicate sid is ignored.
    /// </summary>
    public void AddUnlock(string sid)
    {
        var episode = episodes[Main.user.unlockedEpisodes.Count];
        if (episodeEndLevels[episode.id - 1] != Main.user.levelsHistory.Count)
        {
            return;
        }
        if (episode.sids.Contains(sid))
        {
            return;
        }
        episode.sids.Add(sid);
        // Redraws while the episode is still locked, so its collected avatars appear through the
        // gate-level branch of UpdateEpisodes.
        Map.Instance.UpdateEpisodes();
        if (episode.sids.Count == 3)
        {
            // The third distinct sid unlocks the episode by storing its id, not its list index.
            Main.user.unlockedEpisodes.Add(episode.id);
            UpdateLevelChips();
            // The episode has been unlocked 
        }
    }

    internal void SetVisible(bool visible)
    {
        // Map and background are toggled together. Hiding also hides IconMove, and showing marks
        // the game as being on the map.
        mapBG.gameObject.SetActive(visible);
        gameObject.SetActive(visible);
        if (!visible)
            IconMove.Instance.gameObject.SetActive(false);
        else
            Globals.gameType = GameType.Map;
    }

    void OnDailyBonusClaimedHandler()
    {
        // Stores the claim time in Unix seconds, which checkDailyBonus compares against a
        // 86400-second (24 h) window.
        Main.user.lastBonusAddedTime = Main.GetUnixTime();
        Notifications.SetNotification(Notifications.Type.DAILY_BONUS_RESTORED, 1); //настройка нотификации о времени бонуса
        LocalStorage.Save();
        buttonDailyBonusIdle.gameObject.SetActive(false);
    }

    void LateUpdate()
    {
        if (lastNormalizedPosition != scrollRect.normalizedPosition.y)
        {
            lastNormalizedPosition = scrollRect.normalizedPosition.y;
            mapBG.SetPosition(lastNormalizedPosition);
            // Always walks the first 125 chips, so levelChipsList must hold at least that many.
            for (int i = 0; i < 125; i++)
            {
                LevelChip temp = levelChipsList[i];
                // Chip y is scaled by 1.7, the same factor SetFocus uses. It is kept only inside a
                // band from 150 below to 50 plus a screen height (in map units) above -mapY.
                // Example: mapY -2000, Screen.height 1920 and scale 1.5 give a band of 1850 to
                // 3330, so a chip at y 1200 (2040 scaled) stays active.
                if (temp.rect.anchoredPosition.y * 1.7f < -mapPic.rectTransform.anchoredPosition.y - 150 || temp.rect.anchoredPosition.y*1.7f > -mapPic.rectTransform.anchoredPosition.y + 50 + Screen.height / transform.localScale.y)
                {
                    temp.gameObject.SetActive(false);
                }
                else
                {
                    temp.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Centres the chip vertically, e.g. chip y 1000 with view height 1280 gives anchored y
    /// -1700+640 = -1060. An out-of-range id skips the move but still clamps and syncs the
    /// background.
    /// </summary>
    public void SetFocus(int id)
    {
        if(levelChipsList.Count>id)
        { 
            RectTransform temp = levelChipsList[id].GetComponent<RectTransform>();
            mapPic.rectTransform.anchoredPosition = new Vector2(mapPic.rectTransform.anchoredPosition.x, -temp.anchoredPosition.y*1.7f + scrollView.rectTransform.sizeDelta.y/2);
        }
        AlignMap();
        mapBG.SetPosition(scrollRect.normalizedPosition.y);
    }

    /// <summary>
    /// Sizes the scroll view to the screen in unscaled units and centres it, e.g. 1080x1920 at
    /// scale 1.5 gives 720x1280 at localPosition (360, 640).
    /// </summary>
    protected void setScale()
    {
        float scale = (float)Screen.width / width;
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.localScale = new Vector3(scale, scale, 1);
        rect = scrollView.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
        rect.localPosition = new Vector3(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2, 0);
    }

    public void checkDailyBonus()
    {
        Debug.Log("Main.GetUnixTime()=" + Main.GetUnixTime() +" Main.user.lastBonusAddedTime="+ Main.user.lastBonusAddedTime);
        if (Main.GetUnixTime() - Main.user.lastBonusAddedTime > 86400)
        {
            gameObject.transform.FindChild("buttonDailyBonusIdle").gameObject.SetActive(true);
            Notifications.RemoveNotification(Notifications.Type.DAILY_BONUS_RESTORED);

            // Removing before adding keeps exactly one ShowDailyBonus listener, even though Awake
            // already added one and this may run repeatedly.
            buttonDailyBonusIdle.onClick.RemoveListener(ShowDailyBonus);
            buttonDailyBonusIdle.onClick.AddListener(ShowDailyBonus);
        }
        else
        {
            gameObject.transform.FindChild("buttonDailyBonusIdle").gameObject.SetActive(false);
        }
    }
}
