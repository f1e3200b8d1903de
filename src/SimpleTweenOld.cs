/*
 * Moves FieldObjects in straight lines at constant speed. TweenTo registers a tween in the static
 * tweeners list, and each call of the static Update advances every registered tween by
 * Time.deltaTime. Speed is fixed at creation as the starting distance over timeSeconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SimpleTweenOld
{
	FieldObject obj;
	Vector2 position, startPosition;
	float timeSeconds;
	bool isMoving;
	
	Vector2 destPoint;	
	float moveSpeed;
	
	Action finishCallback;
	Action stepCallback;
	
	public static List<SimpleTweenOld> tweeners = new List<SimpleTweenOld>();
	
	public SimpleTweenOld(FieldObject obj, Vector2 position, float timeSeconds, Action finishCallback, Action stepCallback)
	{
		isMoving = true;
		destPoint = new Vector2(position.x, position.y);
		// E.g. 200 pixels to cover in 0.5 seconds gives 400 per second.
		moveSpeed = Vector2.Distance(destPoint, new Vector2(obj.x, obj.y)) / timeSeconds;
		
		this.obj = obj;
		this.timeSeconds = timeSeconds;
		this.finishCallback = finishCallback;
		this.stepCallback = stepCallback;
	}
	
	public static void TweenTo (FieldObject obj, Vector2 position, float timeSeconds, Action finishCallback = null, Action stepCallback = null)
	{
		tweeners.Add(new SimpleTweenOld(obj, position, timeSeconds, finishCallback, stepCallback));
	}
	
	public static void Update()
	{
		// Iterates over a copy because finished tweens remove themselves from tweeners during the
		// loop.
		new List<SimpleTweenOld>(SimpleTweenOld.tweeners).ForEach(delegate(SimpleTweenOld tween)
		{
			tween.UpdateTween();
		});
	}

	public void UpdateTween ()
	{
		float distance = Vector2.Distance(new Vector2(obj.x, obj.y), new Vector2(destPoint.x, destPoint.y));
		// Snaps to the target when it is closer than one frame's step, so the object does not
		// overshoot; the finish callback runs before removal.
		if (distance < moveSpeed * Time.deltaTime)
		{
			obj.x = destPoint.x;
			obj.y = destPoint.y;
			
			isMoving = false;
			if (finishCallback != null) finishCallback();
			SimpleTweenOld.tweeners.Remove(this);
		}
		else
		{
			// Direction is recomputed each frame from the current position toward destPoint.
			float rad = Mathf.Atan2(destPoint.y - obj.y, destPoint.x - obj.x);
			obj.x += moveSpeed * Mathf.Cos(rad) * Time.deltaTime;
			obj.y += moveSpeed * Mathf.Sin(rad) * Time.deltaTime;
			
			if (stepCallback != null) stepCallback();
		}
	}
}
