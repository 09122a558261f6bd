/// <summary>
/// The score of the level being played.
/// </summary>
public static class Scores
{
    public static long current;
}
