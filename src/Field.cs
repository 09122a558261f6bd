using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The playing field: the level's cells and balls. It is hidden until a level starts.
/// allowedSwitches, when not empty, are the only balls the player may swap.
/// </summary>
public class Field : MonoBehaviour
{
    public GameObject foregroundShadow;
    public List<Ball> allowedSwitches = new List<Ball>();

    void Awake()
    {
        Globals.field = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a cell for every place of the level map, and a ball of a random colour on each cell
    /// that is not whole.
    /// </summary>
    public void CreateField(LevelInfo level)
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<CellGraphic>() != null || child.GetComponent<Ball>() != null)
            {
                Destroy(child.gameObject);
            }
        }
        int size = GameConfig.FIELD_SIZE;
        Cell.cells = new Cell[size, size];
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                Cell cell = new Cell(level.levelMap[x][y]);
                Vector3 position = new Vector3(x * GameConfig.CELL_SIZE_X, -y * GameConfig.CELL_SIZE_Y, 0);
                cell.graphic = Instantiate(GameConfig.CELL_GRAPHIC).GetComponent<CellGraphic>();
                cell.graphic.transform.SetParent(transform);
                cell.graphic.transform.localPosition = position;
                if (!cell.isWhole)
                {
                    cell.ball = Instantiate(GameConfig.BALL_SIMPlE_GRAPHIC).GetComponent<Ball>();
                    // No line stands at the start: a colour that lines up with the two balls
                    // before it, across or down, is drawn again.
                    do
                    {
                        cell.ball.color = Globals.rand.Next(level.ballsCount);
                    }
                    while (LinesUp(x - 1, y, x - 2, y, cell.ball.color) || LinesUp(x, y - 1, x, y - 2, cell.ball.color));
                    cell.ball.transform.SetParent(transform);
                    cell.ball.transform.localPosition = position;
                }
                Cell.cells[x, y] = cell;
            }
        }
        allowedSwitches = new List<Ball>();
        GameEvents.OnFieldInitialized();
    }

    static bool LinesUp(int x1, int y1, int x2, int y2, int color)
    {
        Ball first = Cell.GetBall(x1, y1);
        Ball second = Cell.GetBall(x2, y2);
        return first != null && second != null && first.color == color && second.color == color;
    }
}
