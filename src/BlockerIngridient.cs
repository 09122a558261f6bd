using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The goal of a glass level in the info panel: how many glasses are on the field.
/// </summary>
public class BlockerIngridient : MonoBehaviour
{
    public Text tf_count;

    void Awake()
    {
        // A glass breaks only with a ball that scores.
        GameEvents.OnScoresChange += Init;
    }

    public void Init()
    {
        int glasses = 0;
        foreach (Cell cell in Cell.cells)
        {
            if (cell.hasGlass)
            {
                glasses++;
            }
        }
        tf_count.text = glasses.ToString();
    }
}
