/// <summary>
/// Makes the task of the level being played, and ends the level when its moves and time are used
/// up with the task done.
/// </summary>
public class TaskManager
{
    public enum Type
    {
        REACH_SCORE,
        REACH_SCORE_TIME,
        COLLECT_ITEMS,
        BLOW_ALL_GLASSES
    }

    public static Task currentTask;

    /// <summary>
    /// Runs after Level.Initialize, so the end check follows the move count's update.
    /// </summary>
    public static void CreateTask(LevelInfo level)
    {
        switch (level.taskType)
        {
            case Type.REACH_SCORE_TIME:
                currentTask = new TaskReachScoreTime(level);
                break;
            case Type.COLLECT_ITEMS:
                currentTask = new TaskCollectItems(level);
                break;
            case Type.BLOW_ALL_GLASSES:
                currentTask = new TaskBlowAllGlasses();
                break;
            default:
                currentTask = new Task();
                break;
        }
        GameEvents.OnUserMoveFinished -= CheckEnd;
        GameEvents.OnUserMoveFinished += CheckEnd;
    }

    public static void CheckEnd()
    {
        if (Level.moves <= 0 && Level.time <= 0 && currentTask.isDone && !Globals.endGameInitialized)
        {
            Globals.endGameInitialized = true;
            LevelCompleted.Instance.InitInfo();
        }
    }
}
