/*
 * A dialog with three ShopItem slots found as item1 to item3 under popupBG. Awake marks it
 * non-destroyable before base.Awake and initializes the slots. InitInfo subscribes to localization
 * again (OnHide unsubscribes), reinitializes the slots with their 1-based numbers and shows the
 * dialog through DialogManager. Instance is created lazily through SetInstance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Shop : Dialog
{

    private static Shop _instance;

    public static Shop Instance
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

    public Image popupBG;

    public Text tf_title;
    public ShopItem[] items;

    public override void Awake()
    {
        _instance = this;

        buttonClose = gameObject.transform.FindChild("buttonClose").gameObject.GetComponent<Button>();
        
        // Slot order in the array matches the child names, so items[i] is item(i+1).
        items = new ShopItem[] { popupBG.transform.FindChild("item1").gameObject.GetComponent<ShopItem>(), popupBG.transform.FindChild("item2").gameObject.GetComponent<ShopItem>(), popupBG.transform.FindChild("item3").gameObject.GetComponent<ShopItem>() };


        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        

        destroyable = false;
        base.Awake();

        for (int i = 0; i < items.Length; i++)
            items[i].Initialize();
    }

    public void UpdateLocalization()
    {
        tf_title.text = Localization.t("popup_shop_title");
    }

    public void InitInfo()
    {
        SoundCollection.PlaySound("sound_click_button");
        // OnHide stops the title's updates, so each show starts them again.
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        // Removing before adding keeps a single subscription if InitInfo runs twice without a hide
        // in between.
        GameEvents.OnLocanizationChanged += UpdateLocalization;
        UpdateLocalization();
        
        fillShopItems();
        RectTransform rectItem = GetComponent<RectTransform>();
        
        DialogManager.ShowDialog(Shop.Instance);
    }

    void Update()
    {

    }

    public override void OnHide()
    {
        GameEvents.OnLocanizationChanged -= UpdateLocalization;
        base.OnHide();
    }

    // Добавляет элементы в контейнер диалога
    public void fillShopItems()
    {
        ShopItem item = null;
        // Passes each slot its 1-based number, so items[0] is initialized with 1.
        for (int i = 1; i <= 3; i++ )
        {
            items[i-1].Initialize(i);
        }
    }

    public override void DestroyDialog()
    {
        // Clears the static so the next Instance access goes through SetInstance again.
        _instance = null;

        base.DestroyDialog();
    }
}
