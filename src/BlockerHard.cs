/*
 * Staged blocker whose state picks the blow effect clip. It moves only through its move component,
 * and it claims the blocker slot of whichever cell it is referenced to.
 */
using UnityEngine;

public class BlockerHard : Blocker
{
    [Header("BlockerHard:")]
    public RuntimeAnimatorController blowAnimation;
    
    public override void Awake()
    {
        // Tagged as Type.CREAM; no separate Type value exists for this class.
        type = Type.CREAM;
        base.Awake();
    }

    public override void PlayEffect()
    {
        if(!playEffect)
        {
            return;
        }
        // The effect spawns at the blocker's position. States 0, 1 and 2 map to CakeStage1,
        // CakeStage2 and CakeStage3, and any other state keeps the CakeStage2 default; for
        // example, state 5 plays CakeStage2.
        var effect = CustomAnimation.Create(x,y, blowAnimation);
        string animationName = "CakeStage2";
        switch(state)
        {
            case 0:
            {
                animationName = "CakeStage1";
                break;
            }
            case 1:
            {
                animationName = "CakeStage2";
                break;
            }
            case 2:
            {
                animationName = "CakeStage3";
                break;
            }
        }
        effect.animator.Play(animationName);
    }

    /// <summary>
    /// The engine lets a static blocker fall and pours respawned ones: it moves on its path and
    /// takes the blocker slot of the cell it ends in.
    /// </summary>
    public override void Update()
    {
        if (!removed && moveComponent != null)
            moveComponent.UpdateMove();
    }

    public override void SetReferences(GameCell newCell)
    {
        base.SetReferences(newCell);
        newCell.blocker = this;
    }

	public static BlockerHard Create(float x, float y, int state)
	{
		BlockerHard figure = Create<BlockerHard>(x, y, GameConfig.BLOCKER_WRAPPER_GRAPHIC, "BlockerHard", Globals.field.blockersContainer);

		// state is set before Initialize so that Initialize sees the requested stage.
		figure.state = state;
		figure.Initialize();


		return figure;
	}
}
