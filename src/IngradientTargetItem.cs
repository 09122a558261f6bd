using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal of a collecting level in the info panel: how many of one ingredient are left to collect.
/// </summary>
public class IngradientTargetItem : MonoBehaviour
{
    public Vector2 defaultPosition;
    public Text tf_count;
    int index;

    void Awake()
    {
        defaultPosition = GetComponent<RectTransform>().anchoredPosition;
        GameEvents.OnIngradientsUpdated += OnIngradientsUpdated;
    }

    /// <summary>
    /// Shows the ingredient of that index, or hides the item when the level has none of it.
    /// </summary>
    public void Initialize(int index)
    {
        this.index = index;
        TaskCollectItems task = (TaskCollectItems)TaskManager.currentTask;
        tf_count.text = task.ingradients[index].ToString();
        gameObject.SetActive(task.ingradients[index] + task.ingradientsOnField[index] > 0);
    }

    void OnIngradientsUpdated(Ball sender)
    {
        tf_count.text = ((TaskCollectItems)TaskManager.currentTask).ingradients[index].ToString();
    }
}
