/*
 * Net blocker that is destroyed outright, with no blow animation, when a ball at its own grid
 * position is blown.
 */
using UnityEngine;

class BlockerNet : Blocker
{
    public override void Awake()
    {
        type = Type.NET;
        base.Awake();
    }



    void Start()
	{
		transform.localScale = new Vector3(1.4f, 1.4f, 1);
	}

    public override void Blow()
    {
        // Destroys at once, with no animation step in between.
        DestroyObject();
    }

	///////////////////////////////////////////////////////////////////////
	// Events
	///////////////////////////////////////////////////////////////////////
    protected override void OnBallBlow(Ball sender)
	{
		Ball ball = sender;

		// Both grid coordinates must match exactly for the ball to count as sitting on this net.
		if(ball.position.x == position.x && ball.position.y == position.y) {
			Blow();
		}
	}
    	
	///////////////////////////////////////////////////////////////////////
	// Static
	///////////////////////////////////////////////////////////////////////
	public static BlockerNet Create(float x, float y, int colorId = -1)
	{
        BlockerNet figure = Create<BlockerNet>(
            x, y, 
            GameConfig.BLOCKER_NET_GRAPHIC, 
            "blockerNet",
            Globals.field.blockersContainer);
        
		return figure;
	}
}
