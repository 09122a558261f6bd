using UnityEngine;

public class BoosterExtraMoves : Booster
{
    public static BoosterExtraMoves instance = new BoosterExtraMoves();

    BoosterExtraMoves() : base(ITEM_EXTRA_MOVES, "extra_moves", 9)
    {
    }

    protected override GameObject icon
    {
        get { return GameConfig.BOOSTER_ICON_EXTRA_MOVES; }
    }

    /// <summary>
    /// A level played against the clock has no moves to add to.
    /// </summary>
    public override bool AllowedOnLevel(TaskManager.Type taskType)
    {
        return taskType != TaskManager.Type.REACH_SCORE_TIME;
    }
}
