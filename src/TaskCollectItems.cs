using System.Linq;

/// <summary>
/// Collecting the level's ingredients: ingradients counts those still to collect and
/// ingradientsOnField those on the field now, per kind.
/// </summary>
public class TaskCollectItems : Task
{
    public int[] ingradients;
    public int[] ingradientsOnField;

    public TaskCollectItems(LevelInfo level)
    {
        ingradients = (int[])level.ingradients.Clone();
        ingradientsOnField = (int[])level.ingradientsOnField.Clone();
    }

    public override bool isDone
    {
        get { return ingradients.All(count => count == 0); }
    }
}
