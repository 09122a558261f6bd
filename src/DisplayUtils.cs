using UnityEngine;
using UnityEngine.UI;

public static class DisplayUtils
{
    /// <summary>
    /// Greys the image out.
    /// </summary>
    public static void DesaturateImage(Image image)
    {
        image.color = Color.gray;
    }
}
