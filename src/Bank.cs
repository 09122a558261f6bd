/*
 * Shows the coin shop, building its rows once from the currency array in the attached JSON asset
 * and reusing them when opened again. InitInfo hides the purchase confirmation and calls InitCash,
 * which shows the dialog directly when the rows are built or calls initPrices first. A purchase
 * either adds coins locally when no login id is stored, or saves the balance through the server
 * and shows the confirmation on a good reply. Rows are stored in reverse JSON order, so the
 * index-based methods turn a zero-based JSON position into a list slot with Count - 1 - index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;


public class Bank :Dialog
{
    public BankItem currentItem;
    public CoinsBought coinsBought;
    public Image popupBG;
    public GameObject bankItem;
    public ScrollRect scrollContainer;
    public Image itemsContainer;
    public Text tf_title;
    public Text tf_SecPayments;
    public TextAsset jsonData;
    public bool initializedBank;
    public static string openedFrom;

    private static Bank _instance;

    public static Bank Instance
    {
        get
        {
            if (_instance == null)
            {
                Dialog.SetInstance<Bank>(out _instance);
            }
            return _instance;
        }
    }

    public List<BankItem> bankItems = new List<BankItem>();
    public int ITEMS_COUNT = 1;

    public override void Awake()
    {
        _instance = this;
        destroyable = false;
        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        Initialize();
       
		// Maps currency codes to display symbols; several codes share the pound sign.
		currencySymbols ["USD"] = "$";
		currencySymbols ["EUR"] = "€";
		currencySymbols ["BRL"] = "R$";
		currencySymbols ["JPY"] = "¥";
		currencySymbols ["GBP"] = "£";
		currencySymbols ["GIP"] = "£";
		currencySymbols ["EGP"] = "£";
		currencySymbols ["LBP"] = "£";
		currencySymbols ["SHP"] = "£";
		currencySymbols ["SYP"] = "£";
		currencySymbols ["SDG"] = "£";
		currencySymbols ["FKP"] = "£";

        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        coinsBought.Hide();
        base.Awake();
    }

    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("popup_bank_title");
    }

    void Update()
    {
    }

    internal void InitInfo()
    {
        SoundCollection.PlaySound("sound_click_button");
        coinsBought.Hide();
        InitCash();
    }

    public void InitCash()
    {
        if (initializedBank)
        {
            DialogManager.ShowDialog(Bank.Instance);
        }
        else
        {
            initPrices();
        }
    }

    private void initPrices()
    {

        bankItems = new List<BankItem>();
        JSONObject initCoins = new JSONObject(jsonData.ToString());
        int n = initCoins["currency"].list.Count;

        // Walking from the last entry down puts the last JSON entry at bankItems[0] and gives each
        // row its 1-based JSON position as id.
        for (int i = n; i >= 1; i--)
        {
            JSONObject item = initCoins["currency"][i - 1];
            int value = (int)item["value"].n;

            currency.Add(value);

            BankItem bankItem = ((GameObject)Instantiate(this.bankItem.gameObject, this.bankItem.transform.position, this.bankItem.transform.rotation)).GetComponent<BankItem>();
			bankItem.transform.SetParent (itemsContainer.transform);
            // Rows sit 80 apart from the top: with n = 5, i = 5 is at 240, i = 4 at 160 and i = 1
            // at -80.
            bankItem.rect.anchoredPosition = new Vector2(0, (-(n-i) * 80 + 40 * (initCoins ["currency"].list.Count + 1)));
			// The icon follows the JSON position, and positions past the fifth reuse the fifth
			// sprite.
			bankItem.mainIco.sprite = bankItem.coins [Mathf.Clamp (i - 1, 0, 4)];
			bankItem.mainIco.SetNativeSize ();
            bankItem.transform.localScale = this.bankItem.transform.localScale;
			bankItem.value = value;
			bankItem.discount = (float)item["discount"].n;
			// The count label shows the base value; any bonus is added to value afterwards, so
			// buying grants base plus bonus.
			bankItem.tf_count.text = value.ToString();

            if (item.HasField("bonus"))
            {
                bankItem.SetFreeGold(item["bonus"].ToString());
                bankItem.value += (int) item["bonus"].n;
            }

            float price = (float)item["cost"].n;
            bankItem.tier = (int)item["tier"].n;
            bankItem.price = price;
			// The price label always puts a dollar sign before the raw cost.
			bankItem.tf_price.text =  "$"+price.ToString();
            bankItem.type = (int)item["type"].n;
            bankItem.id = i;
            bankItems.Add(bankItem);
        }

        // The row selected on opening is the last JSON entry.
        currentItem = bankItems[0];
        currentItem.checkBuy.isOn = true;


        // Container height is (n + 2) * 80 + 20, so 5 entries give 580.
        RectTransform itemsCOntainerRect = itemsContainer.GetComponent<RectTransform>();
        (itemsCOntainerRect).sizeDelta = new Vector2(itemsCOntainerRect.sizeDelta.x, (n + 2) * 80 + 20); 
        initializedBank = true;
        DialogManager.ShowDialog(Bank.Instance);
    }

    public void BuyItem(BankItem item)
    {
        SoundCollection.PlaySound("sound_buy");
        // With no stored login id the coins are added on the device only. Otherwise the server
        // reply must pass ServerData.BuyItemRespond before the confirmation shows, and this method
        // does not change the coin count itself.
        if (Main.user.lastLoginId == string.Empty)
        {
            Main.user.coins += item.value;
            Debug.Log(item.value + " coins bought successfully");
            // id - 1 turns the row's 1-based JSON position into a zero-based index.
            coinsBought.Show(item.id - 1 );
        }
        else
        {
            if (bankItems.Count > 0)
            {
                Action<JSONObject> successBuyCallback = (JSONObject json) =>
                {
                    if (ServerData.BuyItemRespond(json))
                    {
                        Debug.Log(item.value + " coins bought successfully");
                        coinsBought.Show(item.id - 1);
                    }
                };

                ServerAPI.SaveBalance(successBuyCallback, item.value);
            }
        }
    }

    internal void BuyItemFinish(int index,string receipt)
    {
        // index is a zero-based JSON position; with 5 rows, index 0 reads bankItems[4], which is
        // the first JSON entry.
        var count = bankItems.Count-1;
        if (Main.user.lastLoginId==string.Empty)
        {
            Main.user.coins += bankItems[count - index].value;
            Debug.Log(bankItems[count - index].value + " coins bought successfully");
            coinsBought.Show(index);
        }
        else
        {
            Debug.Log("index = " + index);
            Debug.LogError("bankItems.Count = " + bankItems.Count);
			if (bankItems.Count > 0) 
			{
				Debug.Log (bankItems [count - index].value + " coins bought");
				Action<JSONObject> successBuyCallback = (JSONObject json) => {
					if (ServerData.BuyItemRespond (json)) {
						Debug.Log (bankItems [count - index].value + " coins bought successfully");
						coinsBought.Show (index);
					}
				};

				ServerAPI.SaveBalance (successBuyCallback, bankItems [count - index].value);
			}
		}
        // The buy button is re-enabled at once, before any server reply arrives.
        bankItems[count - index].buttonBuy.interactable = true;

    }
    public void CanselBuy(int index)
    {
        var count = bankItems.Count - 1;
        bankItems[count - index].buttonBuy.interactable = true;
    }
    public BankItem GetBankItem(int index)
    {
        var count = bankItems.Count - 1;
        return bankItems[count - index];
    }

    public override void DestroyDialog()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        _instance = null;
        base.DestroyDialog();
    }
    /// <summary>
    /// Base coin values in the order the rows were built, last JSON entry first.
    /// </summary>
    public List<int> currency=new List<int>();


    public string[] roundExclude = new string[] { "COP", "CLP", "CRC", "HUF", "ISK", "IDR", "KRW", "PYG", "TWD", "VND" };
    public Dictionary<string, string> currencySymbols = new Dictionary<string, string>();
}
