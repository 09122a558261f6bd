// The host's part of Unity: the scene and the prefabs that the editor would hold, built in code.
// A null public field of a Unity type is filled with the nearest child named after the field, as
// the inspector would have it set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene and prefabs in code. Each object is made inactive, filled in, wired with
/// Wire, then activated, so its components only wake once their fields are set.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Components made by Make or Add since the last Wire. Wire reads them and then empties the
    /// list, so each call only handles what was built after the previous one.
    /// </summary>
    static List<Component> added = new List<Component>();
    /// <summary>
    /// Inactive root that holds every prefab template, so the templates are never active in the
    /// hierarchy themselves; dialogs, items and the level chip are all made under it.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Registers the dialog prefabs and builds the scene, whose objects then wake up.
    /// </summary>
    public static void Build()
    {
        prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // The dialogs are registered under "Dialogs/" before any scene object is activated, so
        // they already exist when the scene's components wake at the SetActive(true) calls below.
        BuildDialogs();

        GameObject main = new GameObject("Main");
        // Main stays inactive until its GameConfig is filled and wired, so none of its components
        // wake with empty fields.
        main.SetActive(false);
        Make(main.transform, "shad", typeof(Image));
        GameConfig config = Add<GameConfig>(main);
        Add<Main>(main);
        Add<CameraControls>(main);
        // Fields set by hand here are non-null when Wire runs next, so Wire leaves them alone. The
        // ball and cell prefab components made inside it are also pending, so this Wire reaches
        // them as well.
        SetGameConfig(config);
        Wire();
        main.SetActive(true);

        // Camera is recorded in added but lives in the UnityEngine namespace, so Wire skips it.
        Add<Camera>(new GameObject("Main Camera"));
        MapEpisodesBG mapBG = Add<MapEpisodesBG>(new GameObject("mapBG"));
        mapBG.mainBackground = Art("mapBackground");

        GameObject canvas = new GameObject("Canvas");
        // The canvas is built while inactive and only activated after the Wire below, so the map,
        // field, status bar and hint wake with their fields already filled.
        canvas.SetActive(false);
        BuildMap(canvas.transform, mapBG);
        BuildStatusBar(canvas.transform);
        GameObject field = Make(canvas.transform, "field", typeof(Field));
        Make(field.transform, "foregroundShadow", typeof(Image));
        GameObject background = Make(field.transform, "fieldBackground", typeof(Image), typeof(FieldBackground));
        // The shadows wait hidden until the tutorial or a booster shows them.
        Make(background.transform, "shadow", typeof(Image)).SetActive(false);
        // Gives nine sprites, episodeBackground1 through episodeBackground9.
        background.GetComponent<FieldBackground>().episodeBackgrounds = Arts("episodeBackground", 9);
        Make(canvas.transform, "HighScores", typeof(HighScores));
        GameObject blocked = Make(canvas.transform, "BoosterBlocked", typeof(BoosterBlocked));
        Children(blocked.transform, typeof(Text), "tf_hint", "tf_title");
        Children(blocked.transform, typeof(Button), "buttonClose");
        Make(blocked.transform, "popupBG", typeof(Image));
        // Make builds the whole IconMove/iconHolderMask/icon chain. Only the last node gets an
        // Image, so the IconMove component is added to the middle node afterwards.
        Make(canvas.transform, "IconMove/iconHolderMask/icon", typeof(Image));
        Add<IconMove>(canvas.transform.FindChild("IconMove").gameObject);
        Wire();
        canvas.SetActive(true);
        // The booster hint waits hidden until a booster slot asks for it.
        blocked.SetActive(false);
    }

    static void BuildMap(Transform canvas, MapEpisodesBG mapBG)
    {
        // Building the chip template runs a Wire, which also handles whatever is still pending in
        // added at that point, such as mapBG.
        GameObject chipPrefab = LevelChipPrefab();
        Map map = Make(canvas, "Map", typeof(Map)).GetComponent<Map>();
        map.width = 640;
        map.mapBG = mapBG;
        Make(map.transform, "buttonDailyBonusIdle", typeof(Image), typeof(Button));
        Make(map.transform, "tf_comingSoon", typeof(Text));
        GameObject scrollView = Make(map.transform, "scrollView", typeof(Image), typeof(ScrollRect));
        GameObject mapPic = Make(scrollView.transform, "mapPic", typeof(Image));
        // The content height is 125 * 80 * 1.7 + 400 = 17000 + 400 = 17400.
        mapPic.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 125 * 80 * 1.7f + 400);
        map.scrollRect = scrollView.GetComponent<ScrollRect>();
        map.scrollRect.content = mapPic.GetComponent<RectTransform>();
        map.scrollRect.viewport = scrollView.GetComponent<RectTransform>();
        Transform chips = Make(mapPic.transform, "levelChips").transform;
        Make(chips, "arrowAnim", typeof(Image));
        for (int i = 1; i <= GameConfig.LEVELS_COUNT; i++)
        {
            // Each chip is an instance of the template under the inactive prefabs root. Each is
            // renamed so the host's Find can reach it, for example
            // Canvas/Map/scrollView/mapPic/levelChips/levelChip3.
            GameObject chip = UnityEngine.Object.Instantiate(chipPrefab);
            chip.name = "levelChip" + i;
            chip.transform.SetParent(chips, false);
            // Chips zigzag up the map: odd numbers at x 440, even at x 200, and y is i * 80. So
            // levelChip1 sits at (440, 80) and levelChip2 at (200, 160).
            chip.GetComponent<RectTransform>().anchoredPosition = new Vector2(i % 2 == 0 ? 200 : 440, i * 80);
        }
        Transform episodes = Make(mapPic.transform, "episodes").transform;
        // Makes eight unlock items, EpisodeUnlock2 to EpisodeUnlock9. Each gets three avatars (an
        // Image with an icon child) plus greyed, plus and coin images with the same index.
        for (int i = 2; i <= 9; i++)
        {
            GameObject episode = Make(episodes, "EpisodeUnlock" + i, typeof(EpisodeUnlockItem));
            for (int j = 1; j <= 3; j++)
            {
                Make(episode.transform, "avatar" + j + "/icon", typeof(Image));
                Add<Image>(episode.transform.FindChild("avatar" + j).gameObject);
                Children(episode.transform, typeof(Image), "mapIconGrey" + j, "mapIconPlus" + j, "coin" + j);
            }
        }
    }

    /// <summary>
    /// A level chip, also the prefab of CreateLevelandSetPosition.
    /// </summary>
    public static GameObject LevelChipPrefab()
    {
        // The chip carries Image, Button and LevelChip on its root, with stars, a level text and
        // an icon holder as children.
        GameObject chip = Make(prefabs, "levelChip", typeof(Image), typeof(Button), typeof(LevelChip));
        Children(chip.transform, typeof(Image), "star1", "star2", "star3");
        Make(chip.transform, "tf_level", typeof(Text));
        Make(chip.transform, "iconHolder/icon", typeof(Image));
        Add<Image>(chip.transform.FindChild("iconHolder").gameObject);
        // The holder's icon gets a named sprite by hand, since Wire only fills GameObject and
        // Component fields and never sprites.
        chip.transform.FindChild("iconHolder/icon").GetComponent<Image>().sprite = Art("playerPicture");
        // Wires the chip's LevelChip from its children right away, so the template is complete
        // before it is instantiated.
        Wire();
        return chip;
    }

    static void BuildStatusBar(Transform canvas)
    {
        // StatusBar's texts and buttons are found by name when the canvas is wired in Build.
        GameObject bar = Make(canvas, "StatusBar", typeof(StatusBar));
        Children(bar.transform, typeof(Text), "textFieldLives", "textFieldCoins", "textFieldMessages");
        Children(bar.transform, typeof(Button), "buttonLives", "buttonCoins", "buttonShop", "buttonMessages");
    }

    static void SetGameConfig(GameConfig config)
    {
        // levelsFile comes from Resources, not from a child object.
        config.levelsFile = Resources.Load<TextAsset>("levels");
        // The shadow, ball and cell templates sit under prefabs rather than under Main, so Wire
        // could not find them and they are assigned directly.
        config.shadow = Make(prefabs, "shadow", typeof(Image));
        config.boosterFeetsAnimation = new RuntimeAnimatorController();
        config.boosterSwapAnimation = new RuntimeAnimatorController();
        config.boosterLolipopAnimation = new RuntimeAnimatorController();
        config.ballGraphic = Make(prefabs, "ball", typeof(Image), typeof(BoxCollider2D), typeof(Ball));
        config.ballGraphic.GetComponent<Ball>().blowAnimation = new RuntimeAnimatorController();
        config.cellGraphic = Make(prefabs, "cell", typeof(Image), typeof(CellGraphic));
        // The cell template's shadow starts hidden.
        Make(config.cellGraphic.transform, "shadow", typeof(Image)).SetActive(false);
        // GetFields with no flags returns the public fields. Each one whose name starts with
        // boosterIcon gets its own template and a sprite, both named after the field.
        foreach (FieldInfo field in typeof(GameConfig).GetFields().Where(f => f.Name.StartsWith("boosterIcon")))
        {
            GameObject icon = Make(prefabs, field.Name, typeof(Image));
            icon.GetComponent<Image>().sprite = Art(field.Name);
            field.SetValue(config, icon);
        }
    }

    static void BuildDialogs()
    {
        GameObject alert = Dialog("Alert", typeof(Alert), "tf_hint", "tf_title");
        Make(alert.transform, "buttonRetryIdle/tf_retry", typeof(Text));
        Add<Button>(alert.transform.FindChild("buttonRetryIdle").gameObject);

        // The friend row template lives under prefabs, so AskForHelp is given it by hand at the
        // end of this block.
        GameObject friend = Make(prefabs, "friendItem", typeof(FriendItem));
        Children(friend.transform, typeof(Toggle), "toggleTickIdle", "togglePlusIdle");
        Children(friend.transform, typeof(Text), "tf_firstName", "tf_lastName");
        Make(friend.transform, "icon", typeof(Image));
        // The template's tick toggle starts on.
        friend.transform.FindChild("toggleTickIdle").GetComponent<Toggle>().isOn = true;
        GameObject ask = Dialog("AskForHelp", typeof(AskForHelp), "tf_title", "tf_search_placeholder");
        Labelled(ask.transform, "buttonSend", "tf_buttonSend");
        Labelled(ask.transform, "buttonCheckAll", "tf_buttonCheckAll");
        Make(ask.transform, "searchBG/tf_search", typeof(Text));
        Make(ask.transform, "scrollContainer/itemsContainer", typeof(Image));
        Add<ScrollRect>(ask.transform.FindChild("scrollContainer").gameObject);
        // Wire only searches the dialog's own descendants, and friendItem is elsewhere under
        // prefabs, so it has to be set here. bankItem, messageItem, boosterPrefab and the in-game
        // boosterPrefab are set the same way.
        ask.GetComponent<AskForHelp>().friendItem = friend;

        GameObject notConnect = Dialog("AskFriendsNotConnect", typeof(AskFriendsNotConnect), "tf_title", "tf_hint");
        Labelled(notConnect.transform, "buttonConnect", "tf_buttonConnect");
        Make(notConnect.transform, "buttonClose/tf_buttonClose", typeof(Text));

        GameObject bankItem = Make(prefabs, "bankItem", typeof(BankItem));
        Children(bankItem.transform, typeof(Text), "tf_count", "tf_price", "tf_freeGold");
        Make(bankItem.transform, "mainIco", typeof(Image));
        Make(bankItem.transform, "checkBuy", typeof(Toggle));
        Make(bankItem.transform, "buttonBuy", typeof(Button));
        // Sprites coins1 to coins5 for the pack icons.
        bankItem.GetComponent<BankItem>().coins = Arts("coins", 5);
        GameObject bank = Dialog("Bank", typeof(Bank), "tf_title", "tf_SecPayments");
        Make(bank.transform, "scrollContainer/itemsContainer", typeof(Image));
        Add<ScrollRect>(bank.transform.FindChild("scrollContainer").gameObject);
        GameObject coinsBought = Make(bank.transform, "coinsBought", typeof(CoinsBought));
        Children(coinsBought.transform, typeof(Text), "tf_title");
        Labelled(coinsBought.transform, "buttonOk", "tf_buttonOk");
        Make(coinsBought.transform, "buttonCLose", typeof(Button));
        // Wire skips array fields, because an Image[] is not a Component. So the five coin images
        // are collected in path order and set by hand.
        coinsBought.GetComponent<CoinsBought>().coins = Children(coinsBought.transform, typeof(Image), "coin1", "coin2", "coin3", "coin4", "coin5").Select(coin => coin.GetComponent<Image>()).ToArray();
        bank.GetComponent<Bank>().bankItem = bankItem;
        bank.GetComponent<Bank>().jsonData = Resources.Load<TextAsset>("bank");

        GameObject bought = Dialog("BoosterBought", typeof(BoosterBought), "tf_title", "tf_hint");
        Labelled(bought.transform, "buttonContinue", "tf_buttonContinue");
        for (int i = 1; i <= 3; i++)
        {
            Holder(bought.transform, "boosterHolder" + i);
        }

        GameObject help = Dialog("BoosterHelp", typeof(BoosterHelp), "tf_title", "tf_price", "tf_multiplier");
        Labelled(help.transform, "buttonBuyIdle", "tf_buttonBuy");
        Holder(help.transform, "boosterHolder");

        GameObject offer = Dialog("BoosterOffer", typeof(BoosterOffer), "tfBootsterName", "tfBoosterHint", "tf_price", "tf_count");
        Labelled(offer.transform, "buttonBuy", "textField");
        Holder(offer.transform, "boosterIconHolder");

        GameObject unlocked = Dialog("BoosterUnlocked", typeof(BoosterUnlocked), "tf_title", "tf_name", "tf_booster_name");
        Labelled(unlocked.transform, "buttonContinue", "textFeidlContinue");
        Holder(unlocked.transform, "boosterIconHolder");

        GameObject sector = Make(prefabs, "sectorBooster", typeof(Image));
        Make(sector.transform, "icon", typeof(Image));
        GameObject bonus = Dialog("DailyBonus", typeof(DailyBonus), "textFieldTitle", "textFieldHint");
        Labelled(bonus.transform, "buttonStop", "textFieldStop");
        Add<Image>(bonus.transform.FindChild("buttonStop").gameObject);
        Labelled(bonus.transform, "buttonClaim", "textFieldClaim");
        Make(bonus.transform, "wheelBasic/sectors", typeof(Image));
        Add<Image>(bonus.transform.FindChild("wheelBasic").gameObject);
        Children(bonus.transform, typeof(Image), "reflex", "center");
        Make(bonus.transform, "winBlock/textFieldBoosterName", typeof(Text));
        // The holder goes under the existing winBlock, beside its booster name text.
        Holder(bonus.transform.FindChild("winBlock"), "bubbleMiddle");
        bonus.GetComponent<DailyBonus>().boosterPrefab = sector;

        GameObject messageItem = Make(prefabs, "messageItem", typeof(MessageItem));
        Make(messageItem.transform, "icon", typeof(Image));
        Make(messageItem.transform, "tf_message", typeof(Text));
        GameObject messages = Dialog("Messages", typeof(Messages), "tf_title");
        Labelled(messages.transform, "buttonAcceptAll", "tf_buttonAcceptAll");
        Make(messages.transform, "container", typeof(Image));
        Make(messages.transform, "scrollRect/messagesContainer", typeof(Image));
        Add<ScrollRect>(messages.transform.FindChild("scrollRect").gameObject);
        messages.GetComponent<Messages>().messageItem = messageItem;

        GameObject shop = Dialog("Shop", typeof(Shop), "tf_title");
        for (int i = 1; i <= 3; i++)
        {
            GameObject item = Make(shop.transform, "popupBG/item" + i, typeof(ShopItem));
            Children(item.transform, typeof(Image), "icon1", "icon2", "icon3");
            Make(item.transform, "tf_price", typeof(Text));
            Make(item.transform, "buttonBuy", typeof(Button));
        }

        GameObject tutorial = Dialog("Tutorial", typeof(Tutorial));
        Add<Button>(tutorial.transform.FindChild("popupBG").gameObject);
        Make(tutorial.transform, "buttonSkip/textFieldNext", typeof(Text));
        Add<Button>(tutorial.transform.FindChild("buttonSkip").gameObject);
        // Adds six steps, tutorial1_1 to tutorial6_1, each with a TutorialStep and a tf_hint text.
        for (int i = 1; i <= 6; i++)
        {
            Make(tutorial.transform, "tutorial" + i + "_1/tf_hint", typeof(Text));
            Add<TutorialStep>(tutorial.transform.FindChild("tutorial" + i + "_1").gameObject);
        }
        tutorial.GetComponent<Tutorial>().width = 720;
        // Its Awake does not hide it, so the prefab is kept hidden until the tutorial is shown.
        tutorial.SetActive(false);

        GameObject unlockMore = Dialog("UnlockMoreLevelsAskFriends", typeof(UnlockMoreLevelsAskFriends), "tf_title", "tf_discription", "textFieldPrice");
        // Children returns the objects in the order the paths are given, so avatars[0] is avatar1.
        unlockMore.GetComponent<UnlockMoreLevelsAskFriends>().avatars = Children(unlockMore.transform, typeof(Image), "avatar1", "avatar2", "avatar3").Select(avatar => avatar.GetComponent<Image>()).ToArray();
        foreach (Image avatar in unlockMore.GetComponent<UnlockMoreLevelsAskFriends>().avatars)
        {
            // Each avatar image is also made tappable.
            Add<Button>(avatar.gameObject);
        }
        Labelled(unlockMore.transform, "buttonEnter", "tf_buttonEnter");
        Labelled(unlockMore.transform, "buttonBuyIdle", "tf_buttonBuyIdle");
        Make(unlockMore.transform, "coin", typeof(Image));

        GameObject levelStart = Dialog("LevelStart", typeof(LevelStart), "tf_title", "tf_goal");
        Labelled(levelStart.transform, "buttonPlay", "tf_buttonPlay");

        GameObject completed = Dialog("LevelCompleted", typeof(LevelCompleted), "tf_title", "tf_score");
        Children(completed.transform, typeof(Image), "star1", "star2", "star3");
        Labelled(completed.transform, "buttonNext", "tf_buttonNext");

        GameObject boosterIcon = Make(prefabs, "boosterIcon", typeof(Image), typeof(Button), typeof(BoosterIcon));
        Make(boosterIcon.transform, "boosterIcon", typeof(Image), typeof(Animator));
        Make(boosterIcon.transform, "tf_count", typeof(Text));
        Make(boosterIcon.transform, "lockIcon", typeof(Image));
        // The same booster icon template serves both panels. The vertical one places menu and
        // LevelIco under boosters/.
        InGamePanel("MainGame", typeof(MainGame), "", boosterIcon);
        InGamePanel("MainGameVertical", typeof(MainGameVertical), "boosters/", boosterIcon);
        // The Wire runs after all the hand assignments above, so it only fills the fields that are
        // still null.
        Wire();
    }

    /// <summary>
    /// The in-level info panel. The vertical layout keeps the menu and the level's icon among the
    /// boosters.
    /// </summary>
    static void InGamePanel(string name, Type type, string boostersPath, GameObject boosterIcon)
    {
        GameObject panel = Dialog(name, type);
        // The panel itself keeps the 800x600 from Dialog, while its popupBG is enlarged to
        // 1280x720.
        panel.transform.FindChild("popupBG").GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        Transform info = Make(panel.transform, "info").transform;
        info.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 200);
        for (int i = 1; i <= 3; i++)
        {
            Make(info, "stars/ScoreStar_" + i + "/star", typeof(Image), typeof(Animator));
        }
        // Images such as moves and targetScore are made before the texts at paths like
        // moves/tfMoves. Make then reuses these nodes as the texts' parents.
        Children(info, typeof(Image), "progress", "moves", "targetScore", "targetIngradients", "time", "shadow");
        Children(info, typeof(Text), "scores/tfScoresNum", "scores/tfScores", "moves/tfMoves", "targetScore/tfTarget", "time/tfTimeNum");
        Make(info, "moves/tfMovesNum", typeof(Text), typeof(Animator), typeof(MovesTextField));
        Make(info, "targetScore/ingradient1/tf_count", typeof(Text));
        Add<BlockerIngridient>(info.FindChild("targetScore/ingradient1").gameObject);
        for (int i = 1; i <= 2; i++)
        {
            Make(info, "targetIngradients/ingradient" + i + "/tf_count", typeof(Text));
            Add<IngradientTargetItem>(info.FindChild("targetIngradients/ingradient" + i).gameObject);
        }
        // Built before the menu and LevelIco paths, so "boosters/menu/shadow" in the vertical
        // panel reuses this node rather than making a second one.
        GameObject boosters = Make(panel.transform, "boosters");
        boosters.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 200);
        Children(boosters.transform, typeof(Image), "boostersHolder", "boosterUseInfo", "shadow");
        Make(boosters.transform, "boosterUseInfo/tf_discription", typeof(Text));
        Make(panel.transform, boostersPath + "menu/shadow", typeof(Image)).SetActive(false);
        Add<SoundSettings>(panel.transform.FindChild(boostersPath + "menu").gameObject);
        Make(panel.transform, boostersPath + "LevelIco/LevelNumer", typeof(Text));
        Make(panel.transform, boostersPath + "LevelIco/ico", typeof(Image));
        Make(panel.transform, "mainIco", typeof(Image));
        GameObject menu = Make(panel.transform, "boosterMain", typeof(Image), typeof(Button), typeof(BoosterMenu));
        Make(menu.transform, "icon", typeof(Image));
        Make(menu.transform, "tf_count", typeof(Text));
        // MainGame and MainGameVertical are handled through reflection by name. Each type must
        // declare public fields called items and boosterPrefab, or GetField returns null and
        // SetValue throws. items receives taskIcon1 to taskIcon4.
        FieldInfo items = type.GetField("items");
        items.SetValue(panel.GetComponent(type), Arts("taskIcon", 4));
        type.GetField("boosterPrefab").SetValue(panel.GetComponent(type), boosterIcon);
    }

    /// <summary>
    /// A dialog prefab with its background, close button and texts, registered for SetInstance.
    /// </summary>
    static GameObject Dialog(string name, Type type, params string[] texts)
    {
        GameObject dialog = Make(prefabs, name, type);
        dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
        Make(dialog.transform, "popupBG", typeof(Image));
        // The tutorial and the two in-game panels get no close button.
        if (type != typeof(Tutorial) && type != typeof(MainGame) && type != typeof(MainGameVertical))
        {
            Make(dialog.transform, "buttonClose", typeof(Button));
        }
        Children(dialog.transform, typeof(Text), texts);
        // Registration happens after the texts are made, so whatever loads "Dialogs/" plus the
        // name gets the finished template.
        Resources.Register("Dialogs/" + name, dialog);
        return dialog;
    }

    static void Labelled(Transform parent, string button, string label)
    {
        // The label is a Text child, and the Button goes on the parent node that Make created
        // along the path.
        Make(parent, button + "/" + label, typeof(Text));
        Add<Button>(parent.FindChild(button).gameObject);
    }

    static void Holder(Transform parent, string holder)
    {
        // A holder is an Image whose child icon is another Image.
        Make(parent, holder + "/icon", typeof(Image));
        Add<Image>(parent.FindChild(holder).gameObject);
    }

    static GameObject[] Children(Transform parent, Type type, params string[] paths)
    {
        return paths.Select(path => Make(parent, path, type)).ToArray();
    }

    static T Add<T>(GameObject target) where T : Component, new()
    {
        // Every component added this way is queued for the next Wire, even UI components that Wire
        // later filters out.
        T component = target.AddComponent<T>();
        added.Add(component);
        return component;
    }

    /// <summary>
    /// The object at the path under the parent, made where missing, with the components added.
    /// </summary>
    static GameObject Make(Transform parent, string path, params Type[] components)
    {
        Transform current = parent;
        // Each step reuses a child of that name if one exists. A repeated path therefore reaches
        // the same object and adds its components to it again.
        foreach (string name in path.Split('/'))
        {
            Transform child = current.FindChild(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                // Passing false keeps the new node's local values rather than its world position.
                child.SetParent(current, false);
            }
            current = child;
        }
        // Only the components are queued for Wire, not the in-between nodes. With no types given,
        // Make just ensures the path exists.
        foreach (Type type in components)
        {
            added.Add(current.gameObject.AddComponent(type));
        }
        return current.gameObject;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static Sprite[] Arts(string name, int count)
    {
        // Numbering starts at 1, so Arts("coins", 5) gives coins1 through coins5.
        return Enumerable.Range(1, count).Select(i => Art(name + i)).ToArray();
    }

    /// <summary>
    /// Fills the null public fields of Unity types of the components added since the last call
    /// with the nearest child of the same name.
    /// </summary>
    static void Wire()
    {
        // Only MonoBehaviours in the global namespace are wired. Button, Image and the rest of
        // UnityEngine.UI are skipped.
        foreach (Component component in added.Where(c => c is MonoBehaviour && c.GetType().Namespace == null))
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Sprites, arrays and plain values fail this test. Text, Image, RectTransform and
                // other Component types pass.
                bool unityType = field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component));
                // The cast applies Unity's null test. A field already set by hand or by an earlier
                // Wire is never replaced.
                if (!unityType || (UnityEngine.Object)field.GetValue(component) != null)
                {
                    continue;
                }
                Transform child = Nearest(component.transform, field.Name);
                if (child != null)
                {
                    // A Component field takes that child's component of the field's type, which is
                    // null if the child lacks one. BankItem.tf_count gets the Text on child
                    // tf_count, while BankItem.rect has no child named rect and stays null until
                    // Awake sets it.
                    field.SetValue(component, field.FieldType == typeof(GameObject) ? child.gameObject : child.gameObject.GetComponent(field.FieldType));
                }
            }
        }
        added.Clear();
    }

    static Transform Nearest(Transform root, string name)
    {
        // Breadth-first search over descendants, so the shallowest match wins and ties go to
        // earlier children. The root's own name is never checked.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }
}
