/*
 * Builds a LevelInfo for a level id from the levels file, which is parsed on the first call and
 * kept for all later ones; the entry supplies the numbers and the name of the map whose rows fill
 * a per-cell grid.
 */
using System;
using UnityEngine;

/// <summary>
/// The levels, read from GameConfig's levels file: each level's task, moves, time, star scores,
/// colour count (balls, where not 5) and map. A map is nine rows of nine cell codes.
/// </summary>
public static class LevelsData
{
    static JSONObject levels;

    public static LevelInfo getLevel(int id)
    {
        if (levels == null)
        {
            levels = new JSONObject(GameConfig.LEVELS_FILE.ToString());
        }
        JSONObject data = levels["levels"].list.Find(level => (int)level["id"].n == id);
        // An id with no entry in the list gives null.
        if (data == null)
        {
            return null;
        }
        LevelInfo info = new LevelInfo();
        info.id = id;
        info.seed = (uint)id;
        info.episodeId = (int)data["episode"].n;
        // Enum.Parse throws when the task text names no TaskManager.Type member.
        info.taskType = (TaskManager.Type)Enum.Parse(typeof(TaskManager.Type), data["task"].str);
        info.movesCount = (int)data["moves"].n;
        info.timeCount = (int)data["time"].n;
        info.scoresStars = data["stars"].list.ConvertAll(stars => (long)stars.n).ToArray();
        // With three levels in the history, level 4 counts as a first play and level 3 does not.
        info.firstTime = id > Main.user.levelsHistory.Count;
        if (data.HasField("balls"))
        {
            info.ballsCount = (int)data["balls"].n;
        }
        if (data.HasField("ingradients"))
        {
            info.ingradients = data["ingradients"].list.ConvertAll(count => (int)count.n).ToArray();
            info.ingradientsOnField = new int[info.ingradients.Length];
        }
        JSONObject rows = levels["maps"][data["map"].str];
        int size = GameConfig.FIELD_SIZE;
        info.levelMap = new string[size][][];
        for (int x = 0; x < size; x++)
        {
            info.levelMap[x] = new string[size][];
            for (int y = 0; y < size; y++)
            {
                // The grid is column-first: levelMap[x][y] holds character x of row y, so the
                // fifth character of the third row lands in levelMap[4][2].
                info.levelMap[x][y] = new string[] { rows[y].str[x].ToString() };
            }
        }
        return info;
    }
}
