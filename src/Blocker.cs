/*
 * Base for cell blockers: each carries a Type, is blown when a ball is blown on its own grid cell,
 * reports a click as a field-object selection, and frees its cell's blocker slot when removed.
 */
using UnityEngine;

public class Blocker : FieldObjectState
{
	public enum Type
	{
		NET,
		CREAM,
		RESPAWN,
		WHOLE,
		WRAPPER
	}
	
	public Type type;
	
	public override void Awake()
	{
		base.Awake();

		animator = GetComponent<Animator>();
        // Paired with the unsubscribe in OnDestroy, so a destroyed blocker stops getting ball
        // blows.
        GameEvents.OnBallBlowed += OnBallBlow;
	}

	void OnDestroy()
	{
		GameEvents.OnBallBlowed -= OnBallBlow;
	}

	public override void Update()
	{

	}

	public override void Remove(bool onlyFromField = false)
	{
		if (cell != null)
		{
			// Cleared before the base removal so the cell no longer reports this blocker.
			cell.blocker = null;
		}

		base.Remove(onlyFromField);
	}

	protected virtual void OnBallBlow(Ball sender)
	{
		Ball ball = sender;

		if(ball.position.x == position.x && ball.position.y == position.y) {
			Blow();
		}
	}
	public void OnMouseUpAsButton()
	{
		GameEvents.OnFieldObjectSelected(this);
	}

    public override float Alpha
    {
        get
        {
            return alpha;
        }
        set
        {
            alpha = value;

            if (spriteRenderer != null)
            {
                // RGB is kept and only the alpha changes.
                spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
            }
        } 
    }

}
