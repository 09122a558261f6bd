/// <summary>
/// The animation before a level starts. animationPlaying blocks input while it runs.
/// </summary>
public class LevelStartAnimation
{
    static LevelStartAnimation _instance;

    public static LevelStartAnimation Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelStartAnimation();
            }
            return _instance;
        }
    }

    public bool animationPlaying;
}
