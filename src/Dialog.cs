using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's dialogs. Each dialog is made from the prefab Dialogs/[class name] the first
/// time its Instance is read, and DialogManager shows and hides it.
/// </summary>
public class Dialog : MonoBehaviour
{
    public Button buttonClose;
    public bool destroyable = true;
    public bool animatedShow = true;
    public string dialogName;

    public virtual void Awake()
    {
        dialogName = GetType().Name;
        if (buttonClose != null)
        {
            buttonClose.onClick.AddListener(OnBtnCloseClick);
        }
        // A dialog stays hidden until DialogManager shows it.
        gameObject.SetActive(false);
    }

    protected virtual void Start()
    {
    }

    public virtual void Initialize()
    {
        setScale();
        setCenterPos();
    }

    public virtual void OnHide()
    {
    }

    public virtual void DestroyDialog()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Fits the dialog's design height to the screen height.
    /// </summary>
    protected virtual void setScale()
    {
        RectTransform rect = GetComponent<RectTransform>();
        float scale = Screen.height / rect.sizeDelta.y;
        rect.localScale = new Vector3(scale, scale, 1);
    }

    protected virtual void setCenterPos()
    {
        GetComponent<RectTransform>().position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    }

    public virtual void OnScreenSizeChanged()
    {
        setScale();
        setCenterPos();
    }

    protected void OnBtnCloseClick()
    {
        SoundCollection.PlaySound("sound_click_button");
        DialogManager.HideDialog(this);
    }

    protected static void SetInstance<T>(out T instance) where T : Dialog
    {
        GameObject prefab = Resources.Load<GameObject>("Dialogs/" + typeof(T).Name);
        GameObject dialog = Instantiate(prefab);
        instance = dialog.GetComponent<T>();
        instance.Initialize();
    }
}
