/*
 * Shows a popup saying a booster is unavailable, with a level-specific hint when locked is true.
 * InitInfo stores locked and levelID so that UpdateLocalization, which runs on every language
 * change until the object is destroyed, can rebuild the same hint. Instance is set only in Awake,
 * so it is null until this object has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterBlocked : MonoBehaviour
{
    public Image popupBG;
    public Text tf_hint;
    public Button buttonClose;
    public Text tf_title;

    private bool locked;
    private int levelID;

    private static BoosterBlocked _instance;
    public static BoosterBlocked Instance
    {
        get
        {
            return _instance;
        }
    }

    public void Awake()
    {
        _instance = this;
        buttonClose.onClick.AddListener(Hide);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    void OnDestroy()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void InitInfo(bool locked, int levelID)
    {
        this.locked = locked;
        this.levelID = levelID;
        if (locked)
        {
            tf_hint.text = Localization.t("boosterBlocked_hint_locked", levelID);
        }
        else
        {
            tf_hint.text = Localization.t("boosterBlocked_hint");
        }

        this.gameObject.SetActive(true);
    }

    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("boosterBlocked_title");
        tf_hint.text = locked ? Localization.t("boosterBlocked_hint_locked", levelID) : Localization.t("boosterBlocked_hint");    
    }
}
