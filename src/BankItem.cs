using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin pack in the Bank. Its buy button buys the pack.
/// </summary>
public class BankItem : MonoBehaviour
{
    public RectTransform rect;
    public Image mainIco;
    public Sprite[] coins;
    public Text tf_count;
    public Text tf_price;
    public Text tf_freeGold;
    public Toggle checkBuy;
    public Button buttonBuy;
    public int id;
    public int value;
    public float discount;
    public float price;
    public int tier;
    public int type;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        tf_freeGold.gameObject.SetActive(false);
        buttonBuy.onClick.AddListener(Buy);
    }

    void Buy()
    {
        Bank.Instance.BuyItem(this);
    }

    /// <summary>
    /// Shows the bonus coins that come with the pack.
    /// </summary>
    public void SetFreeGold(string bonus)
    {
        tf_freeGold.text = "+" + bonus;
        tf_freeGold.gameObject.SetActive(true);
    }
}
