/// <summary>
/// Two values, Map then Game, so Map is the default value.
/// </summary>
public enum GameType
{
    Map,
    Game
}
