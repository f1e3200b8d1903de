/*
 * Hole blocker that cannot be blown, because Blow does nothing. Its Awake skips the base Awake, so
 * it neither fetches an Animator nor listens for ball blows, and it sets mainTransform itself.
 */
using UnityEngine;

class BlockerWhole : Blocker
{
	public override void Awake()
	{
		mainTransform = transform;
		type = Type.WHOLE;
	}

	public override void Blow()
	{

	}
    
	///////////////////////////////////////////////////////////////////////
	// Static
	///////////////////////////////////////////////////////////////////////
	public static BlockerWhole Create(float x, float y, int colorId = -1)
	{
		BlockerWhole figure = Create<BlockerWhole>(
			x, y, 
			GameConfig.BLOCKER_WHOLE_GRAPHIC, 
			"blockerWhole",
			Globals.field.blockersContainer);
		
		return figure;
	}
}
