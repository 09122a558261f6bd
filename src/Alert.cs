/*
 * Shows a network-error style popup with a hint, a title and an optional retry button, reached
 * through a singleton that Instance finds or creates on first use. Awake caches the child widgets
 * into static fields and subscribes to language changes. DestroyDialog unsubscribes and clears the
 * singleton, so the next Instance access finds or creates a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert : Dialog
{
    public Image popupBG;
    public Text tf_retry;
    public static Button buttonRetryIdle;
    public static Text tf_hint;
    public static Text tf_title;

    private static Alert _instance;
    public static Alert Instance
    {
        get
        {
            if (_instance == null)
            {
                Dialog.SetInstance<Alert>(out _instance);
            }
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;
        buttonRetryIdle = transform.FindChild("buttonRetryIdle").GetComponent<Button>();
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        tf_hint = transform.FindChild("tf_hint").GetComponent<Text>();
        tf_title = transform.FindChild("tf_title").GetComponent<Text>();

        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        tf_retry.text = Localization.t("retry");
        tf_hint.text = Localization.t("hint_network_error");
        tf_title.text = Localization.t("title_network_error");

        // Also runs from Awake and on every language change, so the click sound plays then too.
        SoundCollection.PlaySound("sound_click_button");
    }

    public void ShowMessage(string text, string title = "", UnityEngine.Events.UnityAction onRetry = null)
    {
        // An empty title falls back to the localized network error title; a null title is not
        // equal to string.Empty and is assigned unchanged.
        if (title == string.Empty)
        {
            title = Localization.t("title_network_error");
        }

        tf_hint.text = text;
        tf_title.text = title;

        // The retry button is visible only when a callback is given.
        buttonRetryIdle.gameObject.SetActive(onRetry != null);
        buttonRetryIdle.onClick.AddListener(onRetry);
        DialogManager.ShowDialog(Instance);
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }

}
