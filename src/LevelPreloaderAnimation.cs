using UnityEngine;

/// <summary>
/// Full-screen loading overlay, shown while a level loads or a purchase runs. The scene object
/// starts active so that Awake sets Instance, and hides itself there.
/// </summary>
public class LevelPreloaderAnimation : MonoBehaviour
{
    private static LevelPreloaderAnimation _instance;

    public static LevelPreloaderAnimation Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>True while the overlay is shown.</summary>
    public bool Loading { get; private set; }

    void Awake()
    {
        _instance = this;
        HideLoader();
    }

    public void ShowLoader()
    {
        Loading = true;
        gameObject.SetActive(true);
    }

    public void HideLoader()
    {
        Loading = false;
        gameObject.SetActive(false);
    }
}
