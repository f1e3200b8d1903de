using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's goals: TargetPanel shows them in its TargetItemUIView slots; on an in-game view whose
/// PuzzleDropPanel has found its nests, puzzle-drop goals go to the nests instead. Each goal view
/// follows GameEvents.OnIngradientsUpdated for its goal, and flying pieces find it through GetItem.
/// </summary>
public class TargetsUIView : MonoBehaviour
{
    public TargetUIPanelView TargetPanel;
    public TargetUIPanelView PuzzleDropPanel;

    private Dictionary<string, TargetItemUIView> items = new Dictionary<string, TargetItemUIView>();

    /// <summary>
    /// Fills the panels from GameLevel.current.targetItems. showCurrentCount shows "current/count"
    /// instead of what is left to collect. Slots beyond the goals are hidden.
    /// </summary>
    public void SetPanel(bool showCurrentCount)
    {
        items.Clear();
        PuzzleDropInGamePanelView nests = PuzzleDropPanel as PuzzleDropInGamePanelView;
        bool useNests = nests != null && nests.ingradients != null;

        List<TargetItem> goals = new List<TargetItem>();
        List<TargetItem> drops = new List<TargetItem>();
        int colorId;
        foreach (TargetItem target in GameLevel.current.targetItems)
        {
            if (useNests && Filler.SourchType(target.novaType, GameConfig.TargetPuzzleDrop, out colorId))
                drops.Add(target);
            else
                goals.Add(target);
        }

        TargetPanel.gameObject.SetActive(goals.Count > 0);
        TargetItemUIView[] slots = TargetPanel.GetComponentsInChildren<TargetItemUIView>(true);
        for (int i = 0; i < slots.Length; i++)
        {
            if (i < goals.Count)
            {
                slots[i].InitializeView(goals[i], TargetItemUIView.GetTextValue(goals[i], showCurrentCount), new Vector2(1, 1), showCurrentCount);
                items[goals[i].novaType] = slots[i];
            }
            slots[i].Active(i < goals.Count);
        }

        if (drops.Count == 0)
        {
            PuzzleDropPanel.Hide();
            return;
        }
        // The nests take the level's puzzle-drop goals in level order, as drops lists them.
        nests.ShowInUI(drops.Count);
        for (int i = 0; i < drops.Count && i < nests.ingradients.Length; i++)
        {
            items[drops[i].novaType] = nests.ingradients[i];
        }
    }

    /// <summary>
    /// The view of the goal of that type set up by the last SetPanel, or null.
    /// </summary>
    public TargetItemUIView GetItem(string novaType)
    {
        TargetItemUIView item;
        items.TryGetValue(novaType, out item);
        return item;
    }
}
