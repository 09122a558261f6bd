using System.Collections.Generic;

/// <summary>
/// The player's progress. levelsHistory holds the best score of each completed level, so its
/// Count is the number of completed levels.
/// </summary>
public class AppUser
{
    public List<int> levelsHistory = new List<int>();
    public List<int> unlockedEpisodes = new List<int>();
    public List<int> tutorial = new List<int>();
    public string lastLoginId = string.Empty;
    public bool isLoggedOn;
    public int coins;
    public int maxLives = 5;
    public int lives;
    public int messages;
    public long lastBonusAddedTime;
}
