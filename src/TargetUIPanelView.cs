using UnityEngine;

/// <summary>
/// A goals panel of a TargetsUIView. id picks the panel's entry in LeyoutElementControlPosition
/// settings.
/// </summary>
public class TargetUIPanelView : MonoBehaviour
{
    public int id;

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
