/// <summary>
/// The goal of a level. By default it is reaching the first star's score.
/// </summary>
public class Task
{
    public virtual bool isDone
    {
        get { return Scores.current >= Level.current.scoresStars[0]; }
    }
}
