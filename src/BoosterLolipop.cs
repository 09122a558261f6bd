/*
 * The lolipop booster, first in Booster.list, which unlocks once levelsHistory holds 3 or more
 * levels.
 */
using UnityEngine;

public class BoosterLolipop : Booster
{
    public static BoosterLolipop instance = new BoosterLolipop();

    BoosterLolipop() : base(ITEM_LOLIPOP, "lolipop", 3)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_LOLIPOP; }
    }
}
