/*
 * The candy booster, unlocked at 18 recorded levels and drawn with the jellyfish icon prefab.
 */
using UnityEngine;

public class BoosterCandy : Booster
{
    public static BoosterCandy instance = new BoosterCandy();

    BoosterCandy() : base(ITEM_CANDY, "candy", 18)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_JELLYFISH; }
    }
}
