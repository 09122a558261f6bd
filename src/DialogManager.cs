using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides dialogs. showList holds the open ones, the first opened first; shad is the
/// shadow behind them.
/// </summary>
public static class DialogManager
{
    public static List<Dialog> showList = new List<Dialog>();
    public static GameObject shad;

    public static void ShowDialog(Dialog dialog)
    {
        showList.Remove(dialog);
        showList.Add(dialog);
        dialog.gameObject.SetActive(true);
        dialog.transform.SetAsLastSibling();
        shad.SetActive(true);
    }

    /// <summary>
    /// A destroyable dialog is destroyed here and made again by its next Instance.
    /// </summary>
    public static void HideDialog(Dialog dialog)
    {
        showList.Remove(dialog);
        dialog.gameObject.SetActive(false);
        shad.SetActive(showList.Count > 0);
        dialog.OnHide();
        if (dialog.destroyable)
        {
            dialog.DestroyDialog();
        }
    }
}
