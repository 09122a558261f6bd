/*
 * Asks a player who is not connected to Facebook to log in, then either goes on to AskForHelp or
 * returns to the level completed screen. InitInfo stores whatAsk and shows the dialog. Connect
 * disables both buttons, subscribes to the FacebookController connect events and starts the login.
 * Whichever of onConnectSuccess or FailConnect fires re-enables the buttons and unsubscribes both
 * handlers. A whatAsk of -1 marks the level completed path, which Check follows after a successful
 * login and when the close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskFriendsNotConnect : Dialog
{

    public Image popupBG;
    public Text tf_title;
    public Text tf_hint;
    public Button buttonConnect;
    public Text tf_buttonConnect;
    public Text tf_buttonClose;

    private static AskFriendsNotConnect _instance;
    private int whatAsk;
    private bool needShowAsk;

    public static AskFriendsNotConnect Instance
    {
        get
        {
            if (_instance == null)
            {
                Dialog.SetInstance<AskFriendsNotConnect>(out _instance);
            }
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonConnect.onClick.AddListener(Connect);
        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
		buttonClose.onClick.AddListener(Check);
    }

    void Connect()
    {
        buttonConnect.interactable = false;
        buttonClose.interactable = false;
        FacebookController.onConnectSuccess += onConnectSuccess;
        FacebookController.onConnectCanceled += FailConnect;
        needShowAsk = true;
        FacebookInterface.Instance.Login();
        SoundCollection.PlaySound("sound_click_button");
    }

    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("button_ask");
        tf_hint.text = Localization.t("hint_ask_friends_not_connect");
        tf_buttonConnect.text = Localization.t("button_connect");
        tf_buttonClose.text = Localization.t("");
    }

    public void onConnectSuccess()
    {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;
        FacebookController.onConnectSuccess -= onConnectSuccess;
        FacebookController.onConnectCanceled -= FailConnect;
        // needShowAsk is set by Connect, so after a login any whatAsk other than -1 opens
        // AskForHelp with that same code.
        if (needShowAsk && whatAsk != -1)
        {
            DialogManager.HideDialog(this);
            AskForHelp.Instance.InitInfo(whatAsk);
        }
        else
        {
            DialogManager.HideDialog(this);
			Check();
        }
    }

    /// <summary>
    /// The dialog stays open after a cancelled login, so the player can retry or close it.
    /// </summary>
    public void FailConnect()
    {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;
        FacebookController.onConnectSuccess -= onConnectSuccess;
        FacebookController.onConnectCanceled -= FailConnect;
    }

    void Update()
    {
    }

	void Check()
	{
		if(whatAsk == -1)
		{
			LevelCompleted.Instance.InitInfo();
		}
	}
	
    public void InitInfo(int WhatAsk)
    {
        buttonConnect.interactable = true;
        buttonClose.interactable = true;
        whatAsk = WhatAsk;
        DialogManager.ShowDialog(this);
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
}
