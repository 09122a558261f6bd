using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps Main.user, the booster counts and the friends' keys of each episode in PlayerPrefs, one
/// key per value.
/// </summary>
public static class LocalStorage
{
    public static void Save()
    {
        AppUser user = Main.user;
        PlayerPrefs.SetInt("coins", user.coins);
        PlayerPrefs.SetInt("lives", user.lives);
        PlayerPrefs.SetString("levelsHistory", string.Join(",", user.levelsHistory));
        PlayerPrefs.SetString("unlockedEpisodes", string.Join(",", user.unlockedEpisodes));
        PlayerPrefs.SetString("tutorial", string.Join(",", user.tutorial));
        PlayerPrefs.SetString("lastBonusAddedTime", user.lastBonusAddedTime.ToString());
        PlayerPrefs.SetString("lastLoginId", user.lastLoginId);
        PlayerPrefs.SetString("boosters", string.Join(",", Booster.list.Select(booster => booster.count)));
        foreach (EpisodeUnlockItem episode in Map.Instance.episodes)
        {
            PlayerPrefs.SetString("episodeKeys" + episode.id, string.Join(",", episode.sids));
        }
    }

    public static void Load()
    {
        AppUser user = new AppUser();
        user.coins = PlayerPrefs.GetInt("coins", 0);
        user.lives = PlayerPrefs.GetInt("lives", user.maxLives);
        user.levelsHistory = ReadList("levelsHistory");
        user.unlockedEpisodes = ReadList("unlockedEpisodes");
        user.tutorial = ReadList("tutorial");
        user.lastBonusAddedTime = long.Parse(PlayerPrefs.GetString("lastBonusAddedTime", "0"));
        // A player who has signed in keeps buying on the server's account of the last sign-in.
        user.lastLoginId = PlayerPrefs.GetString("lastLoginId", "");
        ServerData.test = user.lastLoginId;
        List<int> counts = ReadList("boosters");
        for (int i = 0; i < Booster.list.Length; i++)
        {
            Booster.list[i].count = i < counts.Count ? counts[i] : 0;
        }
        Main.user = user;
    }

    /// <summary>
    /// The friends' keys of each episode, once the map has its episodes.
    /// </summary>
    public static void LoadKeys()
    {
        foreach (EpisodeUnlockItem episode in Map.Instance.episodes)
        {
            episode.sids = PlayerPrefs.GetString("episodeKeys" + episode.id, "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }

    static List<int> ReadList(string key)
    {
        string value = PlayerPrefs.GetString(key, "");
        return value == "" ? new List<int>() : value.Split(',').Select(int.Parse).ToList();
    }
}
