/*
 * Debug helpers that rewrite the saved player state and persist it with LocalStorage.Save.
 */
using UnityEngine;
using System.Linq;

public class CheatsAndHelpers
{
	public static void SetLevelProgress(int lastOpenedLevel)
	{
		// Levels 1 to lastOpenedLevel get 1000000, appended or overwritten; when level index i - 1
		// is an episode end and i is not 11, the next episode unlocks, so an end level at list
		// position 1 unlocks episode 2.
		for (int i = 1; i <= lastOpenedLevel; i++)
		{
			if (Main.user.levelsHistory.Count < i)
			{
				Main.user.levelsHistory.Add(1000000);
			}
			else
			{
				Main.user.levelsHistory[i - 1] = 1000000;
			}
			if (Map.Instance.episodeEndLevels.Contains((i - 1)) && i != 11)
			{
				Main.user.unlockedEpisodes.Add(Map.Instance.episodeEndLevels.IndexOf(i - 1)+1);
			}
		}
		LocalStorage.Save();
	}

	public static void ResetAllProgress()
	{
		PlayerPrefs.DeleteAll();
		Main.user = new AppUser();
		Main.user.lives = Main.user.maxLives;
		for (int i = 0; i < Booster.list.Length; i++)
		{
			Booster.list[i].count = 0;
		}
		LocalStorage.Save();
	}
}
