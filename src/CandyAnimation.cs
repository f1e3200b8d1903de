/*
 * Candy that flies from outside the field toward a cell and, on landing, acts on that cell
 * according to its Ball.Type. A simple candy blows the blocker or ball, striped and bomb candies
 * turn the ball into their type and activate it, and a rainbow candy turns the ball into a fish
 * and blows it. Static activeCandies and busyCells track candies in flight, so candies avoid
 * sharing a glass target and the fish animation flag clears when the last one lands. An outgoing
 * candy instead splits into up to three new candies aimed at blowable balls.
 */
using UnityEngine;

using System.Collections.Generic;

public class CandyAnimation : FieldObject 
{
	/// <summary>
	/// Point the tween heads to, in the cell's x, y space; targetPosition holds the grid position
	/// used for lookups.
	/// </summary>
	public Vector2 target;
	public Vector2 targetPosition;
	public static int activeCandies = 0;
	public static List<GameCell> busyCells = new List<GameCell>();
	
	public Ball.Type type;
	public int colorId;
	public int side;
	public bool endGame = false;
	
	public void move(bool isOut = false)
	{
		// Turns the sprite along its flight path. For example, a target straight to the right
		// gives atan2(0, negative) = 180°, so rotation = 270 - 180 = 90.
		rotation = 270 - Mathf.Atan2(y - target.y, x - target.x) * Mathf.Rad2Deg;

		SimpleTween.TweenTo(this, target, 1.5f, () =>
        {
			if (isOut)
			{				
				// An outgoing candy hands over to at most three new candies, one per blowable ball
				// in list order, and removes itself without ever setting arrived.
				List<FieldObject> list = BallFish.getBlowableBalls();

				for (int i = 0; i < list.Count && i < 3; i++) {
					int curSide = side;
					Create(colorId, GameCell.GetCell(list[i].position), curSide, type, false);
				}

				DestroyObject();
			}
			else
				arrived = true;
		});
	}
		
	public static Vector2 GetRandomOutsidePosition(int randomSide) {
		// Side 1 starts one column left of the field at x = -1, and any other side starts at x =
		// FIELD_SIZE, one past the last column; the row is random.
		return new Vector2(randomSide == 1 ? -1 : GameConfig.FIELD_SIZE, Random.Range(0, GameConfig.FIELD_SIZE));
	}
	
	public override void Update ()
	{
        // Runs each frame after landing, and destroy decides whether the candy finishes now. Types
        // with no case, and a rainbow candy that finds neither ball nor blocker, leave destroy
        // false, so the check repeats on the next frame.
        if (arrived) {
            bool destroy = false;

            GameCell cell = GameCell.GetCell(targetPosition);
            Ball ball = GameCell.GetBall(targetPosition);
            Blocker blocker = GameCell.GetBlocker(targetPosition);
            Glass glass = GameCell.GetGlass(targetPosition);
            
            if (ball != null)
            {
                // Marks the ball as blown by a fish before any case acts on it.
                ball.blower = Ball.Type.FISH;
            }
            
            switch(type){
			case Ball.Type.SIMPLE:
				if (blocker != null) {
                    blocker.Blow ();
                    
                    // Re-read because Blow may already have freed the slot; any blocker still
                    // there is removed outright.
                    blocker = GameCell.GetBlocker (targetPosition);
                    
                    if (blocker != null)
                    {
                        blocker.Remove();
                    }

                    destroy = true;
				}
				else if (ball != null) {
                    ball.activated = false;
                    ball.Blow ();
                    ball.Remove ();
                    destroy = true;
				} else {
                    destroy = true;
				}
						
				break;
			case Ball.Type.STRIPPED :
				if (ball != null) 
                {
                    // The second argument alternates with the parity of candies in flight: true
                    // with 2 active, false with 3.
                    ball = ball.ChangeType (type, activeCandies % 2 == 0);
					ball.activate ();
					destroy = true;
				} 
				// This is not an else, so a cell with both a ball and a blocker gets both
				// treatments, and glass is blown only together with a blocker.
				if (blocker != null) {
                    blocker.Blow ();
                    if(glass!=null) {
                        glass.Blow();
                    }
					destroy = true;
				} 
				destroy = true;
				break;
            case Ball.Type.BOMB:
				if (ball != null) 
                {
                    ball = ball.ChangeType (type);
					ball.activate ();
					destroy = true;
				} 
				if (blocker != null) {
                    blocker.Blow ();
                    if(glass!=null) {
                        glass.Blow();
                    }
					destroy = true;
				} 
				destroy = true;
				break;
			case Ball.Type.RAINBOW:	
				if(ball!=null) {
                    ball = ball.ChangeType (Ball.Type.FISH);
                    ball.Blow();
					destroy = true;		
					// The switch to FALLING waits 0.05 on the timer.
					SimpleTimer.SetTimeout(()=>{
						Globals.state = GameState.FALLING;
					},0.05f);
				} 
				
				if (blocker != null) {
                    blocker.Blow ();
                    if(glass!=null) {
                        glass.Blow();
                    }
					destroy = true;
					// The rainbow path clears the fish animation flag here, since the landing
					// branch below skips that step for RAINBOW.
					BallFish.animationPlaying = false;
				}
				break;
			}
			
			if (destroy) {
				// Balances the increment in Initialize, and each landing shows a 100-point score
				// at the candy.
				activeCandies--;
				Scores.ShowScore(100, true, true, this);
				
				// Each candy removes its own cell from busyCells. Only the last candy to land
				// clears the animation flag, except for RAINBOW.
				if(busyCells.Contains(cell)) {
					busyCells.Remove(cell);
				}
				if (activeCandies == 0){
					if(type!=Ball.Type.RAINBOW)
						BallFish.animationPlaying = false;
				}
				DestroyObject ();
			}
		}
	}

	public override void DestroyObject ()
	{
        // Only end-game candies raise OnCandyBlowed, and they do so before the base destroy runs.
        if(endGame) GameEvents.OnCandyBlowed.Invoke ();
		base.DestroyObject ();
	}


	public void Initialize(
        int colorId, 
        GameCell target,
        int side,
        Ball.Type type = Ball.Type.SIMPLE,
        bool endGame = false)
    {
		this.colorId = colorId;
		this.type = type;
		this.endGame = endGame;
		this.side = side;
		
		// Update acts only after the tween callback sets arrived.
		arrived = false;

		if (endGame)
		{
            SoundCollection.PlaySound("sound_candies_roll");
		}
       // If the target has no glass or is already taken, and the first blowable ball sits on
       // glass, the target becomes the first blowable ball whose cell is not in busyCells.
       if(GameCell.GetGlass(target.position) == null || busyCells.Contains(target))
        {
            List<FieldObject> balls = BallFish.getBlowableBalls();
            if(balls.Count > 0)
            {
                Glass hasGlass = GameCell.GetGlass(balls[0].position);
                if(hasGlass != null)
                {
                    foreach(FieldObject ball in balls)
                    {
                        var newCell = GameCell.GetCell(ball.position);
                        if(!busyCells.Contains(newCell))
                        {
                            target = newCell;
                            break;
                        }
                    }
                }
            }
        }
        // Recorded after any retarget so that later candies see this cell as taken. If no free
        // cell was found, the same cell can be listed twice, and each landing removes one entry.
        busyCells.Add(GameCell.GetCell(target.position));
   
		
		targetPosition = new Vector2(target.position.x, target.position.y);
		
		// Movement uses the cell's x, y, while targetPosition keeps its grid position.
		this.target = new Vector2(target.x, target.y);

		activeCandies++;

    	GetComponent<Animator>().SetInteger("colorId", colorId);	
    	move(false);
	}
    
	public static CandyAnimation Create(
        int colorId, 
        GameCell target,
        int side,
        Ball.Type type = Ball.Type.SIMPLE,
        bool endGame = false)
    {
	    // The candy starts outside the field on the given side.
	    var startPosition  = GetRandomOutsidePosition (side);

		CandyAnimation candyAnimation = FieldObject.Create<CandyAnimation>(
            startPosition.x, startPosition.y,
            GameConfig.CANDY_ANIMATION,
            "candyAnimation",
            Globals.field.animationsContainer);

		candyAnimation.Initialize(colorId, target, side, type, endGame);


		return candyAnimation;
	}
	
	/// <summary>
	/// Builds an end-game candy that starts at the given point and heads for a random point outside
	/// the field. It skips Initialize, so it is counted in neither activeCandies nor busyCells, and
	/// it does not start moving by itself.
	/// </summary>
	public static CandyAnimation Create(
        float x,
        float y,
        int colorId,
        int side,
        Ball.Type type = Ball.Type.SIMPLE)
    {
        SoundControl.playSound("sound_candies_roll");
		CandyAnimation candyAnimation = FieldObject.Create<CandyAnimation>(
            x, y,
            GameConfig.CANDY_ANIMATION,
            "candyAnimation",
            Globals.field.animationsContainer);
        
		candyAnimation.arrived = false;
        
		candyAnimation.colorId = colorId;
		candyAnimation.type = type;
		candyAnimation.side = side;
		candyAnimation.endGame = true;
		
		candyAnimation.target = GetRandomOutsidePosition (side);
        
		// The outside grid point is converted to the movement space: x is scaled by CELL_SIZE_X,
		// and y goes through Get_Y_Height.
		candyAnimation.target.x = candyAnimation.target.x * GameConfig.CELL_SIZE_X;
		candyAnimation.target.y = GameConfig.Get_Y_Height(candyAnimation.target.y);


        candyAnimation.GetComponent<Animator>().SetInteger("colorId", colorId);
    	
		return candyAnimation;
	}    
}
