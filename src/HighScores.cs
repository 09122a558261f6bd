using UnityEngine;

/// <summary>
/// The high scores panel beside a level's start.
/// </summary>
public class HighScores : MonoBehaviour
{
    static HighScores _instance;

    public static HighScores Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        gameObject.SetActive(false);
    }

    public void InitInfo()
    {
        gameObject.SetActive(true);
    }

    public void HideThis()
    {
        gameObject.SetActive(false);
    }
}
