/*
 * A dialog listing server messages. InitMessages rebuilds MessageItem copies of a template from
 * ServerData.messageEntities. ShowMessages stacks them and sizes the container. Accept All handles
 * type 2 and type 3 entries, sending a reply or accepting a gift, and removes them locally and
 * from ServerData. Instance is created lazily through SetInstance, and DestroyDialog clears it
 * together with the localization subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

// Класс описывает диалог с сообщениями
public class Messages : Dialog
{

    private static Messages _instance;

    
    public Image popupBG;
   
    public Image container = null;
    public Button buttonAcceptAll = null;
    public Text tf_buttonAcceptAll = null;
    public Text tf_title;
    public ScrollRect scrollRect = null;
    public Image messagesContainer = null;
    public List<MessageItem> messages = new List<MessageItem>();
    public GameObject messageItem = null;

    public int nChecked = 0;
    /// <summary>
    /// Number of type 2 messages, recounted by every ShowMessages call.
    /// </summary>
    public int ableToCheck = 0;
    private bool initializedMessages;

    public static Messages Instance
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

    public Button butttonClose;

    public override void Awake()
    {
        _instance = this;
        buttonClose = transform.FindChild("buttonClose").GetComponent<Button>();
        buttonAcceptAll.onClick.AddListener(buttonAcceptAllClick);
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        base.Awake();
        buttonAcceptAll.interactable = true;
    }

    /// <summary>
    /// Removes the message from server data, the scene and the list, lowers the user's message
    /// count and lays out the rest again.
    /// </summary>
    public void destroyItem(MessageItem message)
    {
        ServerData.messageEntities.Remove(message.entity);
        Destroy(message.gameObject);
        messages.Remove(message);
        Main.user.messages--;
        ShowMessages();
    }

    void Update()
    {
    }

    public void InitInfo()
    {
        
        SoundCollection.PlaySound("sound_click_button");
        // Items are only rebuilt when logged on. Otherwise the dialog shows whatever the list
        // already holds.
        if (Main.user.isLoggedOn )
        {
            InitMessages();
        }
        DialogManager.ShowDialog(this);
    }

    public void UpdateLocalization()
    {
        tf_buttonAcceptAll.text = Localization.t("popup_messages_button_accept_all");
        tf_title.text = Localization.t("popup_messages_title");
    }

    public void InitMessages()
    {
        // Old items are destroyed first so that reopening the dialog does not stack duplicates.
        foreach (MessageItem m in messages)
        {
            Destroy(m.gameObject);
        }
        messages.Clear();
        int index = 0;
        foreach (MessageEntity elem in ServerData.messageEntities)
        {
            MessageItem MyMessageItem = ((GameObject)Instantiate(messageItem.gameObject, messageItem.transform.position, messageItem.transform.rotation)).GetComponent<MessageItem>();
            index++;
            // Only the first five items start active. The rest are created hidden.
            if(index>5)
            {
                MyMessageItem.gameObject.SetActive(false);
            }
            MyMessageItem.transform.parent = messagesContainer.transform;
            // Reparenting through transform.parent keeps world scale, so the template's local
            // scale is copied back.
            MyMessageItem.transform.localScale = messageItem.transform.localScale;
            MyMessageItem.id = elem.id;
            MyMessageItem.item = elem.item;
            MyMessageItem.type = elem.type;
            MyMessageItem.sid = elem.sid;
            MyMessageItem.entity = elem;
            FacebookInterface.Instance.LoadImage(elem.sid, MyMessageItem.icon);
            messages.Add(MyMessageItem);
           
        }
        ShowMessages();
        initializedMessages = true;
    }
    
    private void btnCheckAllClick()
    {
        SoundCollection.PlaySound("sound_check_button");
    }

    private void btnCheckAllToggleClick(bool IsOn)
    {
    }

    /// <summary>
    /// Item k sits at y = -80k - 6, e.g. the third at -166. The container height is count*80 + 25,
    /// e.g. 345 for four items. Accept All is enabled only when the list is non-empty.
    /// </summary>
    private void ShowMessages()
    {
        int index = 0;
        ableToCheck = 0;
        foreach (MessageItem m in messages)
        {
            m.rect.anchoredPosition = new Vector2(5, -80 * index++ - 6);
            if (m.type == 2)
            {
                ableToCheck++;
            }
        }
        messagesContainer.rectTransform.sizeDelta = new Vector2(messagesContainer.rectTransform.sizeDelta.x, index * 80 + 25);
        buttonAcceptAll.interactable = messages.Count > 0;
    }

    /// <summary>
    /// decr counts removed items so that i - decr still points at the current one. Example: types
    /// [2,1,3] remove index 0, keep the type 1 item at index 0, then remove the type 3 item at
    /// index 1. Other types stay in the list.
    /// </summary>
    private void buttonAcceptAllClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        int count = messages.Count;
        int decr = 0;
        for (int i = 0; i < count; i++)
        {
            if (messages[i - decr].type == 2 || messages[i - decr].type == 3)
                ServerData.messageEntities.Remove(messages[i - decr].entity);
            if (messages[i - decr].type == 2)
            {
                ServerAPI.SendNotified(ServerData.test, messages[i - decr].sid, 3, messages[i - decr].item, id: messages[i - decr].id, notificationPacket: "");
                Main.user.messages--;
                // Уменьшаем количество сообшений, которые можно проверить.
                ableToCheck--;
                // Уменьшаем кол-во сообщений, которые проверены
                nChecked--;
                Destroy(messages[i - decr].gameObject);
                messages.RemoveAt(i - decr);
                decr++;
            }
            else if (messages[i - decr].type == 3)
            {
                // Accepting a gift adds a life for a life gift, or forwards the sender to
                // Map.AddUnlock for an episode-unlock gift.
                ServerAPI.AcceptGift(ServerData.test, messages[i - decr].id);
                Main.user.messages--;
                if (messages[i - decr].item == Booster.ITEM_GIFT_LIFE)
                {
                    Main.user.lives++;
                    EventAnalysis.flurryController.SimpleEvent(EventAnalysis._Ask_life_send);
                }
                else if (messages[i - decr].item == Booster.ITEM_OPEN_EPISODE)
                {
                    EventAnalysis.flurryController.SimpleEvent(EventAnalysis._Ask_unlock_send);
                    Map.Instance.AddUnlock(messages[i - decr].sid);
                }
                // Уменьшаем количество сообшений, которые можно проверить.
                ableToCheck--;
                nChecked--;
                Destroy(messages[i - decr].gameObject);
                messages.RemoveAt(i - decr);
                decr++;
            }
        }
        ShowMessages();
    }

    public override void DestroyDialog()
    {

        // Drops the localization handler along with the static instance, so the next Instance
        // access creates a fresh dialog.
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;

        base.DestroyDialog();
    }
}
