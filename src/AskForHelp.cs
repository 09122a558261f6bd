/*
 * Lets the player pick Facebook friends and send them a request for a life or an episode unlock.
 * InitInfo records what is asked, builds one row per friend on first use and shows the dialog.
 * Update then filters the rows each time the search text changes, and ShowFriends lays the visible
 * ones out in two columns. The Send button is enabled only while at least one visible friend is
 * ticked. Send notifies both the game server and Facebook, clears the ticks and logs an analytics
 * event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AskForHelp : Dialog
{
    public Image popupBG;
    public Button buttonSend;
    public Text tf_buttonSend;
    public Button buttonCheckAll;
    public Text tf_buttonCheckAll;
    public Text tf_title;
    public Image searchBG;
    public Text tf_search;
    public Text tf_search_placeholder;
    public ScrollRect scrollContainer;
    public Image itemsContainer;
    public GameObject friendItem;
    /// <summary>
    /// Set once the rows are built, so reopening the dialog reuses them instead of cloning again.
    /// </summary>
    bool initializedFriends;

    private static AskForHelp _instance;

    public static AskForHelp Instance
    {
        get
        {
            if (_instance == null)
            {
                Dialog.SetInstance<AskForHelp>(out _instance);
            }
            return _instance;
        }
    }

    List<FriendItem> friends = new List<FriendItem>();
    private string searchString;
    private List<string> idFriendsToSend = new List<string>();
    /// <summary>
    /// Booster item code passed to InitInfo, such as Booster.ITEM_GIFT_LIFE or
    /// Booster.ITEM_OPEN_EPISODE; it picks the title, is sent to the server and selects the
    /// analytics event.
    /// </summary>
    private int whatAsk;
    private List<FriendItem> friendsToShow = new List<FriendItem>();

    /// <summary>
    /// Recomputed by UpdateInteractable as the number of friends that are both visible and ticked.
    /// </summary>
    public int nChecked;

    public override void Awake()
    {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        tf_title = transform.FindChild("tf_title").GetComponent<Text>();
        buttonSend.onClick.AddListener(Send);
        buttonCheckAll.onClick.AddListener(ToggleCheckAll);
        base.Awake();
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
    }

    void APPTest(FBResult res)
    {
        Debug.LogError(res.Text);
    }

    void Send()
    {
        SoundCollection.PlaySound("sound_click_button");
        var idList = string.Empty;
        string localIdList = string.Empty;

        var count = 0;

        // Only friends that are ticked and visible under the current search are sent and unticked;
        // ticked friends hidden by the search keep their tick.
        foreach (var friend in friends)
        {
            
            if (friend.toggleTickIdle.isOn && friend.isActive)
            {
                idList += friend.id + ",";
                
                // Ids that parse as long also go into the server list; for ticked ids "12" and
                // "ab", idList becomes "12,ab," and localIdList "12,".
                long outId = 0;
                var success = long.TryParse(friend.id, out outId);
                if (success)
                {
                    localIdList += outId + ",";
                }
                count++;
                friend.toggleTickIdle.isOn = false;
            }
        }

        // Drops the trailing comma.
        idList = idList.Remove(idList.Length - 1, 1);

        // The game server is called only when at least one id was numeric, while Facebook gets
        // every id.
        if (localIdList != string.Empty)
        {
            localIdList = localIdList.Remove(localIdList.Length - 1, 1);
            ServerAPI.SendNotified(ServerData.test, localIdList, 2,  whatAsk, string.Empty, 0, string.Empty);
            
        }
        FacebookInterface.Instance.SendNotifications(idList);
        
        idFriendsToSend.Clear();
        UpdateInteractable();
        
        // The reported level is one more than the number of entries in the level history.
        if(whatAsk == Booster.ITEM_GIFT_LIFE)
            EventAnalysis.flurryController.Events (EventAnalysis._Ask_life,
												new string[]{ "level", (Main.user.levelsHistory.Count + 1).ToString(), "count", count+"" });
		if(whatAsk == Booster.ITEM_OPEN_EPISODE)
		  EventAnalysis.flurryController.Events (EventAnalysis._Ask_unlock,
												new string[]{ "level", (Main.user.levelsHistory.Count + 1).ToString(), "count", count+"" });

    }

  
    void ToggleCheckAll()
    {
        
        // skip ends true when any visible friend is unticked; then every visible friend gets
        // ticked, otherwise all visible friends get unticked. The plus toggle is always set to the
        // opposite of the tick.
        var skip = false;
        foreach (var friend in friends)
        {
            if (!friend.toggleTickIdle.isOn && friend.isActive)
            {
                skip = true;
                break;
            }
        }

        foreach (var friend in friends)
        {
            if (friend.isActive)
            {
                friend.togglePlusIdle.isOn = !skip;
                friend.toggleTickIdle.isOn = skip;
            }
            // This value is replaced at once by UpdateInteractable with the real count of visible
            // ticked friends.
            nChecked = skip ? FacebookInterface.Instance.friends.Count : 0;
            UpdateInteractable();
        }
        
    }

    public void UpdateLocalization()
    {
        tf_search_placeholder.text = Localization.t("search_field_default");
        tf_buttonCheckAll.text = Localization.t("button_check_all");
        tf_buttonSend.text = Localization.t("popup_messages_button_send");
    }

    void InitializeFriends()
    {

        foreach (FacebookEntity entity in FacebookInterface.Instance.friends)
        {

            // Each row is a clone of the template friendItem, parented under itemsContainer with
            // the template's scale, and its avatar is requested by friend id.
            GameObject obj = (GameObject)Instantiate(friendItem.gameObject, friendItem.transform.position, friendItem.transform.rotation);
            FriendItem item = obj.GetComponent<FriendItem>();
            item.transform.parent = itemsContainer.transform;
            item.transform.localScale = friendItem.transform.localScale;
            item.tf_lastName.text = entity.LastName;
            item.tf_firstName.text = entity.FirstName;
            item.id = entity.Id;
            FacebookInterface.Instance.LoadImage(item.id, item.icon);

            friends.Add(item);
        }
        nChecked = FacebookInterface.Instance.friends.Count;
        initializedFriends = true;
    }

    private void ShowFriends()
    {
        // Visible rows start at slot 2, so slot i goes to row i/2 and column i%2: slot 2 lands 10
        // right and 100 below the template, slot 3 lands 220 right and 100 below, and slot 4 lands
        // 10 right and 200 below.
        var i = 2;
        foreach (FriendItem friendItem in friends)
        {
            if (friendItem.isActive)
            {
                // Container height follows the last row placed as (i/2+1)*100+25, so one or two
                // visible friends give 225 and three give 325; with none visible the size is left
                // as it was.
                itemsContainer.rectTransform.sizeDelta = new Vector2(588, (i/2+1)*100+25);
                friendItem.rect.anchoredPosition = this.friendItem.GetComponent<RectTransform>().anchoredPosition - new Vector2(-10 + (i % 2 * -210), i / 2 * 100);
                i++;
            }
            friendItem.gameObject.SetActive(friendItem.isActive);
        }
        UpdateInteractable();
    }

    public void UpdateInteractable()
    {
        nChecked = friends.FindAll(friend => friend.isActive && friend.toggleTickIdle.isOn).Count;
        buttonSend.interactable = !(nChecked == 0);
    }

    public void InitInfo(int liveOrLevel)
    {
        whatAsk = liveOrLevel;
        tf_title.text = whatAsk == Booster.ITEM_GIFT_LIFE ? Localization.t("popup_ask_for_help_title_life") : Localization.t("popup_ask_for_help_title_episode");
        if (!initializedFriends)
        {
            InitializeFriends();
        }
        DialogManager.ShowDialog(this);
    }

    void Update()
    {
        // Polled every frame. The first frame always filters because searchString starts null, and
        // an empty search shows every friend because any string contains the empty string.
        if (searchString != tf_search.text)
        {
            searchString = tf_search.text.ToLower();
            foreach (FriendItem friend in friends)
            {
                // A case-insensitive substring test on "first last"; the search "n s" matches "Ann
                // Smith".
                friend.isActive = (friend.tf_firstName.text.ToLower() + " " + friend.tf_lastName.text.ToLower()).Contains(searchString);
            }
            ShowFriends();
        }
    }
	
	public override void DestroyDialog()
	{
	    GameEvents.OnLocanizationChanged -= UpdateLocalization;
		_instance = null;
		base.DestroyDialog();
	}
}
