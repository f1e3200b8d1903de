using UnityEngine;

/// <summary>
/// Pages of a horizontal scroll view (the Help pages): the "content" child holds pages one view
/// width apart, and SetStep snaps it to page currentStep.x.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    public Vector2 currentStep;

    private RectTransform content;
    private float stepWidth;

    public void Initialize()
    {
        content = transform.FindChild("content").GetComponent<RectTransform>();
        stepWidth = GetComponent<RectTransform>().sizeDelta.x;
        currentStep = Vector2.zero;
        SetStep();
    }

    public void SetStep()
    {
        content.anchoredPosition = new Vector2(-currentStep.x * stepWidth, content.anchoredPosition.y);
    }
}
