/*
 * Ball subtype whose effect sends two copies of its sprite sliding apart along its axis until both
 * leave the camera view, then destroys them and a holder object. The holder is x when horizontal
 * and y otherwise. PlayEffect runs the movement as a fire-and-forget coroutine on the holder,
 * while PlayEffectEnumerator lets a caller wait for it to finish. Create sets the orientation
 * before initialize, and Start later reads it to rotate the sprite.
 */
using UnityEngine;
using System.Collections;

class CannonBoost : Ball
{
	/// <summary>
	/// Indexed by colorId - 1, so colorId 1 uses element 0; both flying elements get the same
	/// sprite.
	/// </summary>
	[SerializeField][Header("CannonBoost:")]
	private Sprite[] simpleElementArr;
	private SpriteRenderer elementA;
	private SpriteRenderer elementB;

    /// <summary>
    /// World units per second for each element; at a frame deltaTime of 0.02 each element moves 14
    /// units.
    /// </summary>
    public float speedBlowAnimation = 700;

    public override void Start()
	{
        dropPause = true;
        type = Ball.Type.CANNON_BOOST;

        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = ballsSprites[colorId - 1];

        // Vertical boosts use the same sprite turned 90 degrees.
        if(!horizontal)
            gameObject.transform.rotation = Quaternion.Euler(0, 0, 90);

        if(animator == null)
            animator = gameObject.AddComponent<Animator>();
        animator.runtimeAnimatorController = animationController;

        camera = Camera.main;
    }

	public override void PlayEffect ()
	{
        animationPlayingBlow = true;

        CustomAnimation rootAnimation = CustomAnimation.Create(x, y);
        CustomAnimation animElementA = CustomAnimation.Create(x, y);
        animElementA.spriteRenderer.sprite = simpleElementArr[colorId - 1];
        animElementA.transform.localScale = Vector3.one;

        CustomAnimation animElementB = CustomAnimation.Create(x, y);
        animElementB.spriteRenderer.sprite = simpleElementArr[colorId - 1];
        animElementB.transform.localScale = Vector3.one;

        if (!horizontal)
        {
            animElementA.transform.rotation = Quaternion.Euler(0, 0, 90);
            animElementB.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        else
            animElementA.transform.rotation = Quaternion.Euler(0, 0, 180);
        SoundControl.playSound("sound_explosion_stripes");
        // The holder comes from Create(x, y), so its AnimationEvent destroy type lets the
        // callback's DestroyObject remove it once both elements are gone.
        rootAnimation.StartCoroutine(Move(animElementA, animElementB, () =>
        {
            rootAnimation.DestroyObject();
        }));
	}

    public IEnumerator PlayEffectEnumerator()
    {
        animationPlayingBlow = true;

        CustomAnimation rootAnimation = CustomAnimation.Create(x, y);
        CustomAnimation animElementA = CustomAnimation.Create(x, y);
        animElementA.spriteRenderer.sprite = simpleElementArr[colorId - 1];
        CustomAnimation animElementB = CustomAnimation.Create(x, y);
        animElementB.spriteRenderer.sprite = simpleElementArr[colorId - 1];

        if (!horizontal)
        {
            animElementA.transform.rotation = Quaternion.Euler(0, 0, 90);
            animElementB.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        else
            animElementA.transform.rotation = Quaternion.Euler(0, 0, 180);

        SoundControl.playSound("sound_explosion_stripes");

        // Yielding the started coroutine suspends this one until Move finishes, so the holder is
        // destroyed only after both elements have left the view.
        yield return rootAnimation.StartCoroutine(Move(animElementA, animElementB));

        rootAnimation.DestroyObject();
    }

    IEnumerator Move(CustomAnimation animElementA, CustomAnimation animElementB, System.Action callBack = null)
    {
        float timeDeltaTime = 0;
        Camera camera = Camera.main;
        Vector3 viewPointElementA = camera.WorldToViewportPoint(animElementA.transform.position);
        Vector3 viewPointElementB = camera.WorldToViewportPoint(animElementB.transform.position);
        // Runs while either element is still visible; if both already start outside the view, the
        // body never runs and they are destroyed at once.
        while (CameraViewPosition(viewPointElementA) || CameraViewPosition(viewPointElementB))
        {
            timeDeltaTime = Time.deltaTime;
            if (horizontal)
            {
                animElementA.x += speedBlowAnimation * timeDeltaTime;
                animElementB.x -= speedBlowAnimation * timeDeltaTime;
            }
            else
            {
                animElementA.y += speedBlowAnimation * timeDeltaTime;
                animElementB.y -= speedBlowAnimation * timeDeltaTime;
            }
            viewPointElementA = camera.WorldToViewportPoint(animElementA.transform.position);
            viewPointElementB = camera.WorldToViewportPoint(animElementB.transform.position);
            yield return null;
        }

        animElementA.DestroyObject();
        animElementB.DestroyObject();

        if(callBack != null)
        {
            callBack();
            callBack = null;
        }
    }

    /// <summary>
    /// Viewport coordinates run from 0 to 1 across the camera view, so a point counts as visible
    /// only when both x and y fall in that range, edges included.
    /// </summary>
    private bool CameraViewPosition(Vector3 position)
    {
        return position.x >= 0 && position.x <= 1 && position.y >= 0 && position.y <= 1;
    }

	internal override void AnimatonUpdate ()
	{
	}

	public static CannonBoost Create(float x, float y,  int colorId, bool horizontal = false)
	{
		CannonBoost ball = Create<CannonBoost> (x, y, GameConfig.CANNON_BOOST, "cannonBoost", Globals.field.ballsContainer);
        // Assigned before Unity calls Start, which reads it to decide the rotation.
        ball.horizontal = horizontal;
        ball.initialize(colorId);

		return ball;
	}
}
