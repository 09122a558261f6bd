using UnityEngine;

/// <summary>
/// The look of a cell: the tutorial's shadow over it, with its inner edges (0 left, 1 right, 2 up,
/// 3 down) and outer corners cut where highlighted cells meet.
/// </summary>
public class CellGraphic : MonoBehaviour
{
    public GameObject shadow;
    public bool[] shadowInOff = new bool[4];
    public bool[,] shadowOutOff = new bool[3, 3];

    public void SetShadow(bool visible)
    {
        shadow.SetActive(visible);
        shadowInOff = new bool[4];
        shadowOutOff = new bool[3, 3];
    }

    public void SetShadowCellOff()
    {
        shadow.SetActive(false);
    }

    public void SetShadowInOff(int side)
    {
        shadowInOff[side] = true;
    }

    public void SetShadowOutOff(int x, int y)
    {
        shadowOutOff[x, y] = true;
    }
}
