/// <summary>
/// In-game puzzle-drop panel: nests on branches (PuzzleDropPanelView, found under this object's
/// "puzleDrropTargetPanel" child), one nest per puzzle-drop goal. A nest's bird shows once its goal
/// is collected.
/// </summary>
public class PuzzleDropInGamePanelView : TargetUIPanelView
{
    private PuzzleDropPanelView panel;

    /// <summary>
    /// Null until InitPanelLandscape or InitPanelPortrait has found the nests.
    /// </summary>
    public IngradientPuzzleDropItem[] ingradients
    {
        get { return panel == null ? null : panel.ingradients; }
        set { panel.ingradients = value; }
    }

    public void InitPanelLandscape()
    {
        panel = PuzzleDropPanelView.GetPanelLandscape(transform);
    }

    public void InitPanelPortrait()
    {
        panel = PuzzleDropPanelView.GetPanelPortrait(transform);
    }

    /// <summary>
    /// Shows the first count nests, set up with the level's puzzle-drop goals, and hides the rest.
    /// </summary>
    public void ShowInUI(int count)
    {
        gameObject.SetActive(true);
        panel.HideInUI();
        panel.ShowInUI(count);
        for (int i = 0; i < count && i < ingradients.Length; i++)
        {
            ingradients[i].ShowIngame();
        }
    }
}
