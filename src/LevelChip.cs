using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level on the map: open (played, or the next one) or closed, with the stars of the player's
/// best score. The player's icon stands on the next level's chip.
/// </summary>
public class LevelChip : MonoBehaviour
{
    public int id;
    public RectTransform rect;
    public Button button;
    public Text tf_level;
    public Image iconHolder;
    public Image icon;
    public GameObject[] stars;

    public void Initialize(int id)
    {
        this.id = id;
        rect = GetComponent<RectTransform>();
        stars = new GameObject[] { transform.FindChild("star1").gameObject, transform.FindChild("star2").gameObject, transform.FindChild("star3").gameObject };
        tf_level.text = id.ToString();
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        UpdateChip();
    }

    public void UpdateChip()
    {
        int played = Main.user.levelsHistory.Count;
        // Past an episode's end the levels wait for that episode to be unlocked. The first
        // episode's end (index 0) locks nothing.
        int episodeEnd = Map.Instance.episodeEndLevels.FindLastIndex(end => end < id);
        bool unlocked = episodeEnd < 1 || Main.user.unlockedEpisodes.Contains(episodeEnd + 1);
        button.interactable = id <= played + 1 && unlocked;
        int starsCount = id <= played ? Level.GetStarsCount(Main.user.levelsHistory[id - 1], LevelsData.getLevel(id)) : 0;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starsCount);
        }
        // While the player's icon moves onto this chip (IconMove), its holder waits for the move's end.
        bool iconComing = IconMove.Instance != null && IconMove.Instance.gameObject.activeSelf && IconMove.Instance.transform.parent == transform;
        iconHolder.gameObject.SetActive(id == played + 1 && !iconComing);
    }

    /// <summary>
    /// Starts the way into the level: a booster offer first, then the level's start.
    /// </summary>
    public void OnClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        Level.current = LevelsData.getLevel(id);
        BoosterHelp.Instance.InitInfo();
    }
}
