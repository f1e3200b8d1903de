/*
 * Marker view that fades its two pillow sprites together, keeps its particles on only while
 * visible, and fires its animator's "play" trigger on a fixed timer.
 */
using UnityEngine;

public class MarkerView : MonoBehaviour
{
    [SerializeField] private SpriteRenderer pillowTop;
    [SerializeField] private SpriteRenderer pillowBottom;
    [SerializeField] private GameObject particleRoot;
    
    [SerializeField] private Renderer[] particles;

    public void SetAlpha(float alpha)
    {
        SetAlpha(pillowTop, alpha);
        SetAlpha(pillowBottom, alpha);

        // Any alpha above zero keeps the particles on, and 0 hides them.
        particleRoot.gameObject.SetActive(alpha > 0);
     }

    public Animator animator;

    public bool activeInGenerateBall;

    private float timer;
    [SerializeField]
    private float timePlayAnimation = 0.025f;

    public void UpdateAnimation()
    {
        timer += Time.deltaTime;

        // Fires at most once per frame and drops leftover time. With 0.016 s frames and the 0.025
        // default, it fires every second frame.
        if (timer >= timePlayAnimation)
        {
            timer = 0;

            animator.SetTrigger("play");
        }
    }

    void SetAlpha(Renderer render, float alpha)
    {
        if (render == null)
            return;
        
        Color color = render.material.color;
        
        render.material.color = new Color(color.r, color.g, color.b, alpha);
    }
}
