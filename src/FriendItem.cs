using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A friend in AskForHelp's list. Ticking or unticking the friend updates the dialog's Send button.
/// </summary>
public class FriendItem : MonoBehaviour
{
    public Toggle toggleTickIdle;
    public Toggle togglePlusIdle;
    public Text tf_firstName;
    public Text tf_lastName;
    public Image icon;
    public RectTransform rect;
    public string id;
    public bool isActive = true;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        toggleTickIdle.onValueChanged.AddListener(OnTickChanged);
    }

    void OnTickChanged(bool isOn)
    {
        togglePlusIdle.isOn = !isOn;
        AskForHelp.Instance.UpdateInteractable();
    }
}
