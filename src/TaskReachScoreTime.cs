/// <summary>
/// Reaching the score before the level's time runs out. The timer counts the time down.
/// </summary>
public class TaskReachScoreTime : Task
{
    public SimpleTimer timer;

    public TaskReachScoreTime(LevelInfo level)
    {
        timer = SimpleTimer.SetTimeout(OnTimeOut, level.timeCount);
    }

    void OnTimeOut()
    {
        Level.time = 0;
        TaskManager.CheckEnd();
    }
}
