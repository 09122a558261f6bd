using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster the player can hold and use in a level. Boosters unlock once their levelNeed level is
/// completed. The ids also name the other shop items (a life, an episode key).
/// </summary>
public class Booster
{
    public const int ITEM_GIFT_LIFE = 1;
    public const int ITEM_OPEN_EPISODE = 2;
    public const int ITEM_LOLIPOP = 3;
    public const int ITEM_SWAP = 4;
    public const int ITEM_SWEET_TEETH = 5;
    public const int ITEM_EXTRA_MOVES = 6;
    public const int ITEM_COCONUT = 7;
    public const int ITEM_BOMB = 8;
    public const int ITEM_CANDY = 9;
    public const int ITEM_SPECIAL = 10;
    public const int ITEM_JACKPOT = 11;

    /// <summary>
    /// The boosters used in levels, in the order they unlock.
    /// </summary>
    public static Booster[] list = new Booster[] { BoosterLolipop.instance, BoosterSwap.instance, BoosterSweetTeeth.instance, BoosterExtraMoves.instance, BoosterCoconut.instance, BoosterBomb.instance, BoosterCandy.instance, BoosterSpecial.instance };

    public int id;
    public int count;
    public int levelNeed;
    public BoosterIcon item;
    public BoosterIcon item2;
    string key;

    protected Booster(int id, string key, int levelNeed)
    {
        this.id = id;
        this.key = key;
        this.levelNeed = levelNeed;
    }

    public string title
    {
        get { return Localization.t("booster_" + key); }
    }

    public string hintText
    {
        get { return Localization.t("booster_" + key + "_hint"); }
    }

    /// <summary>
    /// The prefab whose image is this booster's icon.
    /// </summary>
    protected virtual GameObject icon
    {
        get { return null; }
    }

    public static List<Booster> GetUnlockedBoosters(TaskManager.Type taskType, bool allowedOnly = false)
    {
        return list.Where(booster => Main.user.levelsHistory.Count >= booster.levelNeed && (!allowedOnly || booster.AllowedOnLevel(taskType))).ToList();
    }

    public virtual bool AllowedOnLevel(TaskManager.Type taskType)
    {
        return true;
    }

    public void SetIcon(Image image)
    {
        image.sprite = icon.GetComponent<Image>().sprite;
    }

    public void UpdateCount()
    {
        if (item != null)
        {
            item.UpdateCount();
        }
        if (item2 != null)
        {
            item2.UpdateCount();
        }
    }

    /// <summary>
    /// Readies the booster for use on the field: its icon is raised above the shadow until the
    /// player applies it.
    /// </summary>
    public virtual void activate()
    {
        MainGame.Instance.SetActivatedBooster(this);
    }
}
