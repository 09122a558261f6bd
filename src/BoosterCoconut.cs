/*
 * The coconut booster, which unlocks once levelsHistory holds at least 12 levels, with its own
 * icon.
 */
using UnityEngine;

public class BoosterCoconut : Booster
{
    public static BoosterCoconut instance = new BoosterCoconut();

    BoosterCoconut() : base(ITEM_COCONUT, "coconut", 12)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_COCONUT; }
    }
}
