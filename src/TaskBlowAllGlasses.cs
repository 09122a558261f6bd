using System.Linq;

/// <summary>
/// Blowing all the glasses of the field: done when no cell has glass left.
/// </summary>
public class TaskBlowAllGlasses : Task
{
    public override bool isDone
    {
        get { return Cell.cells.Cast<Cell>().All(cell => !cell.hasGlass); }
    }
}
