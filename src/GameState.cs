/// <summary>
/// Holds only IDLE, the one state this enum names.
/// </summary>
public enum GameState
{
    IDLE
}
