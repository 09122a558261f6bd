using UnityEngine;

/// <summary>
/// The daily wheel's top prize: one more of every booster.
/// </summary>
public class BoosterJackpot : Booster
{
    public static BoosterJackpot instance = new BoosterJackpot();

    BoosterJackpot() : base(ITEM_JACKPOT, "jackpot", 0)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_JACKPOT; }
    }

    public override void activate()
    {
        foreach (Booster booster in list)
        {
            booster.count++;
            booster.UpdateCount();
        }
    }
}
