using UnityEngine;

/// <summary>
/// The camera's controls: the scale of the field (field pixels per world unit, as the sprites are
/// imported), and the screen's size, checked each frame: when the device turns or the window is
/// resized, GameEvents.OnScreenSizeChanged is raised.
/// </summary>
public class CameraControls : MonoBehaviour
{
    public const float PixelsPerUnit = 100f;

    int width;
    int height;

    void Awake()
    {
        width = Screen.width;
        height = Screen.height;
    }

    void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            width = Screen.width;
            height = Screen.height;
            GameEvents.OnScreenSizeChanged();
        }
    }
}
