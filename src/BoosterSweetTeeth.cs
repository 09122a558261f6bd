/*
 * The sweet teeth booster, which unlocks once levelsHistory holds at least 7 levels, with its own
 * icon prefab.
 */
using UnityEngine;

public class BoosterSweetTeeth : Booster
{
    public static BoosterSweetTeeth instance = new BoosterSweetTeeth();

    BoosterSweetTeeth() : base(ITEM_SWEET_TEETH, "sweet_teeth", 7)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_SWEET_TEETH; }
    }
}
