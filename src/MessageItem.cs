using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message in the Messages dialog: the sender's picture and what the message is.
/// </summary>
public class MessageItem : MonoBehaviour
{
    public RectTransform rect;
    public Image icon;
    public Text tf_message;
    public int id;
    public int type;
    public int item;
    public string sid;
    public MessageEntity entity;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    void Start()
    {
        tf_message.text = Localization.t("message_" + type + "_" + item);
    }
}
