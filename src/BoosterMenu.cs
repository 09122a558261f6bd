using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-level offer of one booster. A tap uses it, or offers to buy it when none is left.
/// </summary>
public class BoosterMenu : MonoBehaviour
{
    public Image icon;
    public Text tf_count;
    Booster booster;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Init(Booster booster)
    {
        this.booster = booster;
        booster.SetIcon(icon);
        tf_count.text = booster.count.ToString();
        gameObject.SetActive(true);
    }

    void OnClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        gameObject.SetActive(false);
        if (booster.count == 0)
        {
            BoosterOffer.Instance.InitInfo(booster);
        }
        else
        {
            booster.activate();
        }
    }
}
