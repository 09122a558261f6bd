using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar at the top of the screen: the player's lives, coins and messages, with the buttons that
/// open the bank, the shop, the messages and the asking for lives.
/// </summary>
public class StatusBar : MonoBehaviour
{
    static StatusBar _instance;

    public static StatusBar Instance
    {
        get { return _instance; }
    }

    public bool isGameStarted;
    public Text textFieldLives;
    public Text textFieldCoins;
    public Text textFieldMessages;
    public Button buttonLives;
    public Button buttonCoins;
    public Button buttonShop;
    public Button buttonMessages;

    void Awake()
    {
        _instance = this;
        buttonLives.onClick.AddListener(AskForLives);
        buttonCoins.onClick.AddListener(ShowBank);
        buttonShop.onClick.AddListener(ShowShop);
        buttonMessages.onClick.AddListener(ShowMessages);
    }

    void AskForLives()
    {
        SoundCollection.PlaySound("sound_click_button");
        if (Main.user.isLoggedOn)
        {
            AskForHelp.Instance.InitInfo(Booster.ITEM_GIFT_LIFE);
        }
        else
        {
            AskFriendsNotConnect.Instance.InitInfo(Booster.ITEM_GIFT_LIFE);
        }
    }

    void ShowBank()
    {
        Bank.Instance.InitInfo();
    }

    void ShowShop()
    {
        Shop.Instance.InitInfo();
    }

    void ShowMessages()
    {
        Messages.Instance.InitInfo();
    }

    void Update()
    {
        textFieldLives.text = Main.user.lives.ToString();
        textFieldCoins.text = Main.user.coins.ToString();
        textFieldMessages.text = Main.user.messages.ToString();
    }
}
