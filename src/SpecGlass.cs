/*
 * A glass variant whose prefab is chosen by a static-or-moving root flag and whose effect spawns a
 * particle animation. It resets its scale to one after every base update.
 */
using UnityEngine;

public class SpecGlass : Glass
{
    [Header("SpecGlass:")]
    public GameObject particleAnimation;

    public override void PlayEffect()
    {
        if (!playEffect)
        {
            return;
        }
        // Unlike Glass, this does not call the base effect, so no blow animation or sound plays.
        CustomAnimation anim = CustomAnimation.Create(particleAnimation, x, y);
    }

    public static SpecGlass Create(float x, float y, int state, bool staticRoot = true)
    {
        SpecGlass glass = null;
        if (staticRoot)
        {
            glass = FieldObject.Create<SpecGlass>(x, y, GameConfig.GLASS_SPEC_GRAPHIC_STATIC_ROOT, "glassSpec", Globals.field.
                glassesContainer);
        }
        else
        {
            glass = FieldObject.Create<SpecGlass>(x, y, GameConfig.GLASS_SPEC_GRAPHIC_MOVE_ROOT, "glassSpec", Globals.field.
                glassesContainer);
        }
        glass.state = state;
        glass.Initialize();
        return glass;
    }

    public override void Update()
    {
        base.Update();
        // The scale is reset after base.Update, so any scale change made there is undone every
        // frame.
        transform.localScale = Vector3.one;
    }

}
