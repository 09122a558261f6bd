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
                    cell.ball.color = Globals.rand.Next(level.ballsCount);
                    cell.ball.transform.SetParent(transform);
                    cell.ball.transform.localPosition = position;
                }
                Cell.cells[x, y] = cell;
            }
        }
        allowedSwitches = new List<Ball>();
        GameEvents.OnFieldInitialized();
    }
}
