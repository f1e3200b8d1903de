/*
 * Cream blocker: a blow starts its "Blowing" animation and frees the cell's blocker slot at once.
 * The object is destroyed only from OnBlowAnimationEnd, and that destroy sets the game to FALLING
 * so pieces can drop into the freed cell.
 */
using UnityEngine;

class BlockerCream : Blocker
{
	public override void Awake()
	{
		type = Type.CREAM;
		base.Awake();
	}
	
	void Start()
	{
		transform.localScale = new Vector3(1.4f, 1.4f, 1);
	}

    public override void Blow()
	{
		// The guard keeps a later Blow from retriggering the animation once the object is
		// destroyed.
		if (!destroyed)
        {
            animator.SetTrigger("Blowing");
            if (cell != null)
            {
                cell.blocker = null;
            }
        }
	}

	public override void DestroyObject()
	{
        base.DestroyObject();

        Globals.state = GameState.FALLING;
	}

	///////////////////////////////////////////////////////////////////////
	// Events
	///////////////////////////////////////////////////////////////////////
	public void OnBlowAnimationEnd()
	{
        DestroyObject();
	}

	/// <summary>
	/// Empty, so a ball blown on this cell does not blow the cream as it would the base blocker.
	/// </summary>
	protected override void OnBallBlow(Ball sender)
	{
	}

	///////////////////////////////////////////////////////////////////////
	// Static
	///////////////////////////////////////////////////////////////////////
	public static BlockerCream Create(float x, float y, int colorId = -1)
	{
        BlockerCream figure = Create<BlockerCream>(
            x, y, 
            GameConfig.BLOCKER_CREAM_GRAPHIC, 
            "blockerCream",
            Globals.field.blockersContainer);

		return figure;
	}
}
