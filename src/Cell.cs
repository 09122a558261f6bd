/*
 * Builds each cell's whole and glass flags from its map codes and offers lookups of cells and
 * balls in the static grid that Field.CreateField fills. Positions outside the grid give null
 * instead of throwing, so neighbour checks can probe past the edges.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// A cell of the field, made from the level map's codes. A whole cell is a hole that holds no
/// ball.
/// </summary>
public class Cell
{
    static readonly string[] WHOLE_CODES = { GameConfig.MAP_WHOLE, GameConfig.MAP_WHOLE_BLOCKING, GameConfig.MAP_WHOLE_SPAWN };
    static readonly string[] GLASS_CODES = { GameConfig.MAP_GLASS, GameConfig.MAP_GLASS_HARD, GameConfig.MAP_CREAM_GLASS, GameConfig.MAP_CREAM_GLASS_HARD, GameConfig.MAP_RESPAWN_GLASS, GameConfig.MAP_RESPAWN_GLASS_HARD, GameConfig.MAP_NET_GLASS, GameConfig.MAP_NET_GLASS_HARD, GameConfig.MAP_EMPTY_GLASS, GameConfig.MAP_EMPTY_GLASS_HARD, GameConfig.MAP_LICORICE_GLASS, GameConfig.MAP_LICORICE_GLASS_HARD };

    /// <summary>
    /// Starts empty, so any lookup made before a field is built returns null.
    /// </summary>
    public static Cell[,] cells = new Cell[0, 0];

    public bool isWhole;
    public bool hasGlass;
    public Ball ball;
    public CellGraphic graphic;

    public Cell(string[] codes)
    {
        isWhole = codes.Any(code => WHOLE_CODES.Contains(code));
        hasGlass = codes.Any(code => GLASS_CODES.Contains(code));
    }

    public static Cell GetCell(int x, int y)
    {
        // On a 9 by 9 grid, (9, 0) or (-1, 3) returns null.
        if (x < 0 || y < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1))
        {
            return null;
        }
        return cells[x, y];
    }

    public static Cell GetCell(Vector2 position)
    {
        // The cast truncates toward zero, so (2.7, 1.2) reads cell (2, 1) and (-0.5, 0) reads (0,
        // 0).
        return GetCell((int)position.x, (int)position.y);
    }

    public static Ball GetBall(int x, int y)
    {
        Cell cell = GetCell(x, y);
        return cell == null ? null : cell.ball;
    }

    public static Ball GetBall(Vector2 position)
    {
        return GetBall((int)position.x, (int)position.y);
    }
}
