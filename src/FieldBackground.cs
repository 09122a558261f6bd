using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture behind the field: the current episode's, with a shadow while a booster is being
/// used.
/// </summary>
public class FieldBackground : MonoBehaviour
{
    public static FieldBackground instance;
    public Sprite[] episodeBackgrounds;
    public GameObject shadow;

    void Awake()
    {
        instance = this;
    }

    public void SetShadow(bool visible)
    {
        shadow.SetActive(visible);
    }

    public void SetEpisodeBG()
    {
        int episode = Mathf.Clamp(Level.current.episodeId - 1, 0, episodeBackgrounds.Length - 1);
        GetComponent<Image>().sprite = episodeBackgrounds[episode];
    }
}
