/// <summary>
/// The coconut ball. animationPlaying is set while its animation runs, which blocks input.
/// </summary>
public class BallCoconut : Ball
{
    public static bool animationPlaying;
}
