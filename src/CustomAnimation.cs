/*
 * Spawns field objects for one-off visual effects. Every Create overload funnels into
 * GetAnimation, which reuses or adds a CustomAnimation and a SpriteRenderer, parents the object
 * under the field's animations container and places it at x, y. destroyType decides removal:
 * AnimationEvent lets DestroyObject remove it, Timer schedules removal in Start, and None leaves
 * it in place.
 */
using UnityEngine;


public class CustomAnimation : FieldObject
{
	[Header("CustomAnimation:")]
	public DestroyType destroyType = DestroyType.AnimationEvent;
	public float timerDestroy;

	public static CustomAnimation Create(float x, float y, RuntimeAnimatorController controller = null)
	{
		GameObject simpleObject = new GameObject ();
		return GetAnimation (simpleObject, x, y, DestroyType.AnimationEvent, controller);
	}

	public static CustomAnimation Create(GameObject go, float x, float y, RuntimeAnimatorController controller = null)
	{
		if(go == null)
			return null;

		// Clones the given object at the origin; components it already has are reused by
		// GetAnimation rather than added again.
		GameObject simpleObject = Instantiate (go, Vector3.zero, Quaternion.identity);
		return GetAnimation (simpleObject, x, y, DestroyType.AnimationEvent, controller);
	}

	public static CustomAnimation Create(float x, float y, DestroyType destroyType, RuntimeAnimatorController controller = null)
	{
		GameObject simpleObject = new GameObject ();
		return GetAnimation (simpleObject, x, y, destroyType, controller);
	}

	public static CustomAnimation Create(float x, float y, float timer, RuntimeAnimatorController controller = null)
	{
		CustomAnimation simpleAnimation = Create (x, y, controller);
		// Changing the type after GetAnimation still works because Unity calls Start later, and
		// Start is what schedules the timed destroy.
		simpleAnimation.destroyType = CustomAnimation.DestroyType.Timer;
		simpleAnimation.timerDestroy = timer;

		return simpleAnimation;
	}

	private static CustomAnimation GetAnimation(GameObject simpleObject, float x, float y, DestroyType destroyType, RuntimeAnimatorController controller)
	{
		if (simpleObject == null)
			return null;

		CustomAnimation simpleAnimation = simpleObject.GetComponent<CustomAnimation> ();
		if (simpleAnimation == null)
			simpleAnimation = simpleObject.AddComponent<CustomAnimation> ();
		simpleAnimation.animator = simpleAnimation.GetComponent<Animator> ();
		simpleAnimation.spriteRenderer = simpleObject.GetComponent<SpriteRenderer> ();
		if (simpleAnimation.spriteRenderer == null)
			simpleAnimation.spriteRenderer = simpleObject.AddComponent<SpriteRenderer> ();

		simpleAnimation.destroyType = destroyType;
		simpleObject.transform.parent = Globals.field.animationsContainer.transform;
        // Assigning transform.parent keeps the world scale, so the local scale is reset afterwards
        // to make the object take the container's scale.
        simpleObject.transform.localScale = Vector3.one;
        if (controller != null)
		{
			if(simpleAnimation.animator == null)
				simpleAnimation.animator = simpleObject.AddComponent<Animator> ();
			
			// Only objects given a controller are renamed; a controller named blast at 3, 4 gives
			// blast_3_4.
			simpleObject.name = controller.name + "_" + x + "_" + y;
			simpleAnimation.animator.runtimeAnimatorController = controller;
		}

		simpleAnimation.x = x;
		simpleAnimation.y = y;

		return simpleAnimation;
	}

	public void Start()
	{
		if(destroyType == DestroyType.Timer)
			Destroy (gameObject, timerDestroy);
	}

	public override void DestroyObject ()
	{
		// Timer and None objects ignore this call; timer objects go through the delay set in
		// Start.
		if(destroyType != DestroyType.AnimationEvent)
			return;

		Destroy ();
	}

	public void Destroy()
	{
		// Unity's overloaded comparison makes this equal null once the component is destroyed, so
		// repeated calls do nothing.
		if (this != null && gameObject != null)
			Destroy (gameObject);
	}

	public enum DestroyType
	{
		None,
		AnimationEvent,
		Timer,
	}
}
