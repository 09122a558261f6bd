// Stand-in for the game's match engine, which the game's files don't hold. Plain: a swap of two
// neighbouring balls, lines of three or more removed and scored, glass broken, new random colours,
// one move per accepted swap, and an activated booster used on a picked ball. No special balls and
// no falling; the boosters' own effects are not rebuilt. It raises the GameEvents that the in-level
// parts listen to.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class MatchEngine
{
    /// <summary>
    /// The player's swipe between two neighbouring cells; false when it is refused.
    /// </summary>
    public static bool Swap(int x1, int y1, int x2, int y2)
    {
        Ball first = Playable(x1, y1);
        Ball second = Playable(x2, y2);
        List<Ball> allowed = Globals.field.allowedSwitches;
        if (first == null || second == null || Math.Abs(x1 - x2) + Math.Abs(y1 - y2) != 1 || (allowed.Count > 0 && !(allowed.Contains(first) && allowed.Contains(second))))
        {
            return false;
        }
        int color = first.color;
        first.color = second.color;
        second.color = color;
        if (RemoveLines() && TaskManager.currentTask is TaskCollectItems)
        {
            int[] ingradients = ((TaskCollectItems)TaskManager.currentTask).ingradients;
            int index = Array.FindIndex(ingradients, count => count > 0);
            if (index >= 0)
            {
                ingradients[index]--;
                GameEvents.OnIngradientsUpdated(first);
            }
        }
        GameEvents.OnUserMoveFinished();
        return true;
    }

    /// <summary>
    /// A tap on a cell's ball, which uses the activated booster on it; false when none is activated.
    /// </summary>
    public static bool Pick(int x, int y)
    {
        Ball ball = Playable(x, y);
        // An activated booster's icon is raised out of the slots' holder (MainGame.SetActivatedBooster).
        Booster booster = Booster.list.FirstOrDefault(b => b.item != null && b.item.transform.parent != MainGame.Instance.boostersHolder.transform);
        if (ball == null || booster == null)
        {
            return false;
        }
        booster.count--;
        booster.UpdateCount();
        LocalStorage.Save();
        Remove(Cell.GetCell(x, y));
        RemoveLines();
        MainGame.Instance.UnsetActivatedBooster(booster);
        return true;
    }

    /// <summary>
    /// The ball on the cell while the player can reach it: input open and its collider enabled.
    /// </summary>
    static Ball Playable(int x, int y)
    {
        Ball ball = Cell.GetBall(x, y);
        return Globals.inputBlocked || ball == null || !ball.GetComponent<BoxCollider2D>().enabled ? null : ball;
    }

    static void Remove(Cell cell)
    {
        Scores.current += GameConfig.SCORES_COUNT_FOR_BALL;
        cell.hasGlass = false;
        cell.ball.color = Globals.rand.Next(Level.current.ballsCount);
    }

    /// <summary>
    /// Removes the lines until none is left, then tells the score; true when a line was removed.
    /// </summary>
    static bool RemoveLines()
    {
        bool removed = false;
        for (List<Cell> lines = Lines(); lines.Count > 0; lines = Lines())
        {
            lines.ForEach(Remove);
            removed = true;
        }
        GameEvents.OnScoresChange();
        return removed;
    }

    /// <summary>
    /// The cells of every line of three or more balls of one colour, across or down.
    /// </summary>
    static List<Cell> Lines()
    {
        HashSet<Cell> found = new HashSet<Cell>();
        for (int x = 0; x < GameConfig.FIELD_SIZE; x++)
        {
            for (int y = 0; y < GameConfig.FIELD_SIZE; y++)
            {
                found.UnionWith(Line(x, y, 1, 0));
                found.UnionWith(Line(x, y, 0, 1));
            }
        }
        return found.ToList();
    }

    static List<Cell> Line(int x, int y, int dx, int dy)
    {
        List<Cell> line = new List<Cell>();
        Ball start = Cell.GetBall(x, y);
        for (int i = 0; start != null && Cell.GetBall(x + i * dx, y + i * dy) != null && Cell.GetBall(x + i * dx, y + i * dy).color == start.color; i++)
        {
            line.Add(Cell.GetCell(x + i * dx, y + i * dy));
        }
        return line.Count >= 3 ? line : new List<Cell>();
    }
}
