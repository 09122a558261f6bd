/*
 * The special booster, last in Booster.list, which unlocks once levelsHistory holds 22 or more
 * levels.
 */
using UnityEngine;

public class BoosterSpecial : Booster
{
    public static BoosterSpecial instance = new BoosterSpecial();

    BoosterSpecial() : base(ITEM_SPECIAL, "special", 22)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_SPECIAL; }
    }
}
