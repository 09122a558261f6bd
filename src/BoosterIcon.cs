using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A booster slot of the in-level panel. A tap uses the booster, offers it when none is left, or
/// tells why a locked or not allowed slot can't be used.
/// </summary>
public class BoosterIcon : MonoBehaviour
{
    public Booster booster;
    public GameObject boosterIcon;
    public Text tf_count;
    public GameObject lockIcon;
    bool locked;
    bool deactivated;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Initialize(bool useState)
    {
        booster.SetIcon(boosterIcon.GetComponent<Image>());
        lockIcon.SetActive(false);
        tf_count.gameObject.SetActive(useState);
        UpdateCount();
    }

    public void UpdateCount()
    {
        tf_count.text = booster.count.ToString();
    }

    public void _Lock()
    {
        locked = true;
        lockIcon.SetActive(true);
        boosterIcon.SetActive(false);
        tf_count.gameObject.SetActive(false);
    }

    public void Deactivate()
    {
        deactivated = true;
        DisplayUtils.DesaturateImage(boosterIcon.GetComponent<Image>());
    }

    public void DestroyObject()
    {
        Destroy(gameObject);
    }

    void OnClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        if (locked)
        {
            // A locked slot names the level of the booster that will fill it.
            BoosterBlocked.Instance.InitInfo(true, booster.levelNeed);
        }
        else if (deactivated)
        {
            BoosterBlocked.Instance.InitInfo(false, Level.current.id);
        }
        else if (booster.count == 0)
        {
            BoosterOffer.Instance.InitInfo(booster);
        }
        else
        {
            booster.activate();
        }
    }
}
