/*
 * The bomb booster, id ITEM_BOMB, which counts as unlocked once levelsHistory holds 15 levels.
 */
using UnityEngine;

public class BoosterBomb : Booster
{
    public static BoosterBomb instance = new BoosterBomb();

    BoosterBomb() : base(ITEM_BOMB, "bomb", 15)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_COLOR_BOMB; }
    }
}
