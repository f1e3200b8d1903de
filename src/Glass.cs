/*
 * A glass layer that sits in a cell's glass slot and carries a state value set at creation. Its
 * effect spawns a blow animation and plays a sound. Removal clears the owning cell's glass slot
 * before the base removal runs.
 */
using System;
using UnityEngine;

public class Glass : FieldObjectState
{
    [Header("Glass:")]
    public Type type;
    public RuntimeAnimatorController blowAnimation;

    //------------------------------------------//
    #region updateState
    void Start()
    {
        GameEvents.OnAllBallsFelldown += OnAllBallsFelldown;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Update()
    {
        base.Update();
    }
    #endregion

    //------------------------------------------//
    #region API
    public override void PlayEffect()
    {
        // When playEffect is false, the base effect is skipped too.
        if (!playEffect) return;
        base.PlayEffect();
        CustomAnimation anim = CustomAnimation.Create(x, y, blowAnimation);
        // Plays the "BlockerFreez" state on the spawned animation's animator.
        anim.animator.Play("BlockerFreez");
        SoundControl.playSound("sound_glass_destroyed");
    }
    #endregion

    #region callBacks
    protected void OnAllBallsFelldown()
    {
    }
    #endregion

    //------------------------------------------//
    #region graphics
    public static Glass Create(float x, float y, int state)
    {
        Glass glass = FieldObject.Create<Glass>(x, y, GameConfig.GLASS_GRAPHIC, "glass", Globals.field.glassesContainer);
        // state is set before Initialize, so initialization sees it.
        glass.state = state;
        glass.Initialize();
        return glass;
    }
    //------------------------------------------//
    #endregion

    public override void Remove(bool onlyFromField = false)
    {
        if (cell != null)
        {
            // The cell slot is cleared first, and the base call always receives false whatever
            // onlyFromField was.
            cell.glass = null;
        }
        base.Remove(false);
    }

    public void OnMouseUpAsButton()
    {
        // Tapping glass only raises the selection event; it never starts a swap.
        GameEvents.OnFieldObjectSelected(this);
    }

    public enum Type
    {
        NET,
        CREAM,
        RESPAWN,
        WHOLE,
        WRAPPER,
        SPEC_GLASS_STATIC_ROOT,
        SPEC_GLASS_MOVE_ROOT}
    ;
}
