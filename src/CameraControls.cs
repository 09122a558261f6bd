/*
 * Checks the screen size every frame and raises GameEvents.OnScreenSizeChanged once for each
 * change, comparing against the size seen last.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour {

    private Vector2 lastScreenSize;

    void Awake()
    {
        lastScreenSize = new Vector2(Screen.width,Screen.height);
    }

    public static float UnitsPerPixel = 0.01f;
    /// <summary>
    /// Reciprocal of UnitsPerPixel: 100 pixels per world unit.
    /// </summary>
    public static float PixelsPerUnit= 100;

    void Update()
    {
        Vector2 currentScreenSize = new Vector2(Screen.width, Screen.height);
        if (lastScreenSize != currentScreenSize)
        {
            lastScreenSize = currentScreenSize;
	        GameEvents.OnScreenSizeChanged.Invoke();
        }
    }
}
