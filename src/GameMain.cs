using UnityEngine;

public class GameMain : MonoBehaviour
{
    public bool enableTutorial;
    /// <summary>
    /// Defaults to the level count, so OpenAllHistory sets progress to that count unless the
    /// inspector value is changed.
    /// </summary>
    public int openLevelProgress = GameConfig.LEVELS_COUNT;

    public static GameMain Instance { get; private set; }

    private void Start()
    {
        // Assigned in Start, so reads during any Awake see null.
        Instance = this;
        // Fired after Instance is set, so handlers can reach it.
        GameEvents.OnScreenSizeChanged.Invoke();
    }

    [ContextMenu("ResetAllProgress")]
    private void ResetAllProgress()
    {
        CheatsAndHelpers.ResetAllProgress();
    }

    [ContextMenu("OpenAllHistory")]
    private void OpenAllHistory()
    {
        CheatsAndHelpers.SetLevelProgress(openLevelProgress);
    }
}
