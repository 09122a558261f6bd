/*
 * The swap booster, unlocked at 5 recorded levels and shown with the free-move icon.
 */
using UnityEngine;

public class BoosterSwap : Booster
{
    public static BoosterSwap instance = new BoosterSwap();

    BoosterSwap() : base(ITEM_SWAP, "swap", 5)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_FREE_MOVE; }
    }
}
