/*
 * Holds the fixed packs and groups the shop sells, with lookups of a pack and its cost by booster
 * id.
 */
using System.Collections.Generic;

/// <summary>
/// The shop's price list: a pack per item and the Shop's three groups.
/// </summary>
public static class ShopGoods
{
    public static List<GoodsEntity> items = new List<GoodsEntity>
    {
        new GoodsEntity(101, Booster.ITEM_LOLIPOP, 3, 40),
        new GoodsEntity(102, Booster.ITEM_SWAP, 3, 40),
        new GoodsEntity(103, Booster.ITEM_SWEET_TEETH, 3, 50),
        new GoodsEntity(104, Booster.ITEM_EXTRA_MOVES, 1, 30),
        new GoodsEntity(105, Booster.ITEM_COCONUT, 3, 50),
        new GoodsEntity(106, Booster.ITEM_BOMB, 3, 60),
        new GoodsEntity(107, Booster.ITEM_CANDY, 3, 60),
        new GoodsEntity(108, Booster.ITEM_SPECIAL, 3, 70),
        new GoodsEntity(109, Booster.ITEM_OPEN_EPISODE, 1, 60),
        new GoodsEntity(110, Booster.ITEM_GIFT_LIFE, 1, 10)
    };

    /// <summary>
    /// ShopItem finds a group by its groupId and reads its cost, count and boosters from it; a
    /// booster can sit in more than one group, as the lollipop does here.
    /// </summary>
    public static List<GoodsGroupEntity> groups = new List<GoodsGroupEntity>
    {
        new GoodsGroupEntity(1, 2, 90, Booster.ITEM_LOLIPOP, Booster.ITEM_SWAP, Booster.ITEM_SWEET_TEETH),
        new GoodsGroupEntity(2, 3, 150, Booster.ITEM_COCONUT, Booster.ITEM_BOMB, Booster.ITEM_CANDY),
        new GoodsGroupEntity(3, 5, 250, Booster.ITEM_SPECIAL, Booster.ITEM_EXTRA_MOVES, Booster.ITEM_LOLIPOP)
    };

    public static GoodsEntity GetItemById(int boosterId)
    {
        // Find returns the first pack for the booster, or null when none matches.
        return items.Find(item => item.boosterId == boosterId);
    }

    public static int GetItemPrice(int boosterId)
    {
        // A booster with no pack makes this throw NullReferenceException.
        return GetItemById(boosterId).cost;
    }
}
