/*
 * Movable blocker parented under the balls container. It moves with its move component except
 * while shuffling and checks drags only when the game is idle. On each new destination it takes
 * the cell's blocker slot and also moves its view there.
 */
using UnityEngine;

public class BlockerMove : Blocker
{
    [Header("BlockerMove:")]
    public RuntimeAnimatorController animatorController;
    public RuntimeAnimatorController blowAnimation;

    public static BlockerMove Create(float x, float y, int state)
    {
        BlockerMove figure = Create<BlockerMove>(x, y, GameConfig.BLOCKER_MOVER, "BlockerMove", Globals.field.ballsContainer);

        figure.state = state;
        figure.Initialize();

        return figure;
    }

    void Start()
    {
        // An Animator is added when the object lacks one, so the controller assignment below
        // always has a target.
        if (animator == null)
        {
            animator = gameObject.AddComponent<Animator>();
        }
        animator.runtimeAnimatorController = animatorController;
        
    }

      public override void Update()
	{
        base.Update();

		if (!removed && Globals.state != GameState.SHUFFELING && moveComponent != null)
        {
            moveComponent.UpdateMove();
        }

     
		if (Globals.state == GameState.IDLE && swapComponent != null)
 		{
            swapComponent.CheckDrag();
		}
	}


	/// <summary>
	/// Order: base bookkeeping first, then the cell references, then the visual destination.
	/// </summary>
	public override void SetDestinationCell(GameCell newCell)
	{
		base.SetDestinationCell(newCell);

		SetReferences(newCell);
	
		setViewDestinationCell(newCell);
	}

	public override void SetReferences(GameCell newCell)
	{
        base.SetReferences(newCell);

		cell = newCell;
		newCell.blocker = this;
	}

    public override void Blow()
    {
        // The effect is skipped while a blow animation is already playing, but Remove runs either
        // way.
        if(!animationPlayingBlow) {
            PlayEffect();
        }

        Remove();
    }
    public override void PlayEffect()
    {
        if(!playEffect)
        {
            return;
        }
        base.PlayEffect();
        var effect = CustomAnimation.Create(x,y, blowAnimation);
        effect.animator.Play("BlockerMove");
    }
}
