/*
 * Gives a field object a numeric state whose visuals come from 1-based lookup tables. UpdateState
 * restores the main sprite, then applies stateColor[state - 1] and stateSprites[state - 1] when
 * those indices exist. Initialize caches the renderer and main sprite before the first
 * UpdateState. The state setter only stores the value, so callers run UpdateState after changing
 * it.
 */
using UnityEngine;

public class FieldObjectState : FieldObject
{
    [SerializeField]
    [Header("FieldObjectState:")]
    protected int _state;

    public Color[] stateColor;
    public Sprite[] stateSprites;

    public Sprite mainSprite;

    public override void Initialize()
    {
        base.Initialize();
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        if (mainSprite == null)
        {
            mainSprite = spriteRenderer.sprite;
        }

        UpdateState();
    }

    public virtual int state
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
        }
    }

    /// <summary>
    /// A state of 0 or past the end of the table leaves the colour as it was; state 2 uses
    /// stateColor[1].
    /// </summary>
    protected bool UpdateColor()
    {
        if (spriteRenderer != null && stateColor != null && Range(state - 1, stateColor.Length))
        {
            spriteRenderer.color = stateColor[state - 1];
            return true;
        }
        return false;
    }

    protected bool UpdateSprite()
    {
        if (spriteRenderer != null && stateSprites != null && Range(state - 1, stateSprites.Length))
        {
            spriteRenderer.sprite = stateSprites[state - 1];
            return true;
        }
        return false;
    }

    protected bool UpdateMainSprite()
    {
        spriteRenderer.sprite = mainSprite;
        return true;
    }

    public void UpdateState()
    {
        UpdateMainSprite();
        UpdateColor();
        UpdateSprite();
    }

    public override void PlayEffect() { }

    /// <summary>
    /// Removes the object after the optional effect. PlayEffect is empty here, so
    /// animationPlayingBlow stays unchanged.
    /// </summary>
    public override void Blow()
    {
        if (playBlowAnimation && !animationPlayingBlow)
        {
            PlayEffect();
        }
        Remove(false);
    }

    protected bool Range(int value, int lenght)
    {
        return value >= 0 && value < lenght;
    }

}
