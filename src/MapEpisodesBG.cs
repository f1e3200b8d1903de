using UnityEngine;

/// <summary>
/// The map's parallax background, behind the map's scroll view. Resize fits its width to the
/// screen; SetPosition follows the map's scroll position.
/// </summary>
public class MapEpisodesBG : MonoBehaviour
{
    /// <summary>
    /// Height of the background in its own units (set by Resize from its RectTransform); Map turns
    /// chip positions into map positions with it.
    /// </summary>
    public static float SIZE_Y = 13655;

    public void Resize()
    {
        RectTransform rect = GetComponent<RectTransform>();
        SIZE_Y = rect.sizeDelta.y;
        float scale = Screen.width / rect.sizeDelta.x;
        rect.localScale = new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// normalizedY is the scroll view's vertical position: 0 shows the bottom of the background, 1
    /// its top.
    /// </summary>
    public void SetPosition(float normalizedY)
    {
        RectTransform rect = GetComponent<RectTransform>();
        float overflow = SIZE_Y * rect.localScale.y - Screen.height;
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -overflow * normalizedY);
    }
}
