using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One goal in a goals panel: icon, count text and a check mark once the goal is complete. It
/// follows GameEvents.OnIngradientsUpdated from InitializeView on and copies each update of its goal
/// into its TargetItem, which is the level's own (GameLevel.current.targetItems), so the task sees
/// the progress as well.
/// </summary>
public class TargetItemUIView : MonoBehaviour
{
    protected Image image;
    protected Image check;
    protected Text rightText;
    protected TargetItem targetData;
    private bool showCurrentCount;

    /// <summary>
    /// Set by Active; a puzzle-drop branch sizes its image by its active nests.
    /// </summary>
    public bool ingradientIsActive { get; private set; }

    public RectTransform BaseRectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    protected virtual void InitComponent()
    {
    }

    public virtual void InitializeView(TargetItem targetData, string textValue, Vector2 scaleFactor, bool showCurrentCount)
    {
        InitComponent();
        this.targetData = targetData;
        this.showCurrentCount = showCurrentCount;
        if (rightText != null)
            rightText.text = textValue;
        if (check != null)
            check.enabled = targetData.complite;
        UpdateScale(scaleFactor);

        // Removed first, so a view set up again is still called once per update.
        GameEvents.OnIngradientsUpdated -= OnIngradientCollectedHandler;
        GameEvents.OnIngradientsUpdated += OnIngradientCollectedHandler;
    }

    /// <summary>
    /// Sets up puzzle-drop nest index with the level's index-th puzzle-drop goal, in level order.
    /// </summary>
    public void Initialize(int index)
    {
        int colorId;
        List<TargetItem> drops = GameLevel.current.targetItems.FindAll(item => Filler.SourchType(item.novaType, GameConfig.TargetPuzzleDrop, out colorId));
        InitializeView(drops[index], GetTextValue(drops[index], false), new Vector2(1, 1), false);
    }

    public void Active(bool active)
    {
        ingradientIsActive = active;
        if (active)
            Show();
        else
            Hide();
    }

    public virtual void UpdateScale(Vector2 scaleFactor)
    {
        transform.localScale = new Vector3(scaleFactor.x, scaleFactor.y, 1);
    }

    protected virtual void Show()
    {
        gameObject.SetActive(true);
    }

    protected virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only an update of this view's goal type counts.
    /// </summary>
    protected virtual void OnIngradientCollectedHandler(TargetItem targetSender)
    {
        if (targetSender == null || targetData == null || targetSender.novaType != targetData.novaType)
            return;

        CopyValue(targetData, targetSender);
        if (rightText != null)
            rightText.text = GetTextValue(targetData, showCurrentCount);
        if (check != null)
            check.enabled = targetData.complite;
    }

    protected void CopyValue(TargetItem to, TargetItem from)
    {
        to.novaType = from.novaType;
        to.countTarget = from.countTarget;
        to.currentTarget = from.currentTarget;
        to.complite = from.complite;
    }

    /// <summary>
    /// "current/count" when the current count is shown (the level-failed panel), else what is
    /// still to collect, never below 0.
    /// </summary>
    public static string GetTextValue(TargetItem target, bool showCurrentCount)
    {
        if (showCurrentCount)
            return target.currentTarget + "/" + target.countTarget;
        return Mathf.Max(target.countTarget - target.currentTarget, 0).ToString();
    }

    void OnDestroy()
    {
        GameEvents.OnIngradientsUpdated -= OnIngradientCollectedHandler;
    }
}
