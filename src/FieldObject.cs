/*
 * Base class for objects on the board: it holds a position in field pixels and maps it to the
 * transform's local position. Create instantiates a prefab under a parent and sets the grid
 * position. Initialize then caches the move and swap components, which SetDestinationPathAndWait
 * relies on. Movement goes through FieldObjectMoveComponent, which writes back through SetXandY,
 * while LandingPlay runs a short coroutine through the x, y and z setters.
 */
using System;
using System.Collections;
using UnityEngine;

public class FieldObject : TargetAnimation
{
	[Header("FieldObject")]
	public Ball.Type blower;

    public float unitsToScreen = 100.0f;

    public bool destroyed = false;

    public float screenToUnits;

    public float X;
    public float Y;
    public float Z;

    public Transform mainTransform;

    public bool removed = false;

    public string novaId;
    public bool arrived = false;

    public bool animationPlayingBlow = false;

    private float _x = -33.0f;
    /// <summary>
    /// Setting x converts field pixels to local units and centres the field on the parent: (value +
    /// offsets - FIELD_WIDTH / 2 + CELL_SIZE_X / 2) / PixelsPerUnit. With FIELD_WIDTH 800,
    /// CELL_SIZE_X 100 and 100 pixels per unit, x = 0 gives -3.5, the middle of the first column.
    /// </summary>
    public float x
    {
        get { return _x; }
        set
        {
            if (gameObject != null && this != null)
                transform.localPosition = new Vector3((value + animationOffset.x + offset.x  - GameConfig.FIELD_WIDTH / 2f + GameConfig.CELL_SIZE_X / 2f) / CameraControls.PixelsPerUnit, transform.localPosition.y, z);
            _x = value;
            X = value;
        }
    }

    private float _y = -33.0f;

    /// <summary>
    /// The field y axis grows downward, so the result is negated. The offsets are subtracted inside
    /// the negation, so a positive y offset raises the object on screen while a larger y value
    /// lowers it.
    /// </summary>
    public float y
    {
        get { return _y; }
        set
        {
            mainTransform.localPosition = new Vector3(mainTransform.localPosition.x, -(value - animationOffset.y - offset.y - GameConfig.FIELD_HEIGHT / 2f - GameConfig.CELL_SIZE_Y / 2f) / CameraControls.PixelsPerUnit , z);
            _y = value;
            Y = value;
        }
    }

    private float _z;
    public float z
    {
        get { return _z; }
        set
        {
            // The stored z excludes offset.z, which is added only when writing the transform.
            mainTransform.localPosition = new Vector3(mainTransform.localPosition.x, mainTransform.localPosition.y, value + offset.z);
            _z = value;
            Z = value;
        }
    }

	protected float alpha = 1f;

    public Vector2 position = new Vector2();

    public GameCell cell;

    public Animator animator;
    public SpriteRenderer spriteRenderer;

    public Collider2D collider2D { get; protected set; }

    public FieldObjectSwapComponent swapComponent { get; protected set; }
    public FieldObjectMoveComponent moveComponent { get; protected set; }

    public bool playLanding { get; set; }


    public Vector3 offset = new Vector3(0, 0, 0);
    public Vector2 animationOffset = new Vector2(0, 0);

    private float _rotation = 0.0f;
    public float width;
    public float height;


    public float rotation
    {
        get { return _rotation; }
        set
        {
            mainTransform.localRotation = Quaternion.Euler(0, 0, value);
            _rotation = value;
        }
    }

	/// <summary>
	/// Seconds for each half of the landing bounce. landingOffsetPos scales the start position per
	/// axis to give the bounce's far point.
	/// </summary>
	[SerializeField]
	[Header ("Landing animation parameter:")]
	private float landingTimeJump = 0.2f;

	[SerializeField]
	private Vector3 landingOffsetPos = new Vector3(1f,0.96f,1f);

    public bool playBlowAnimation = true;

    public bool playEffect = true;

    public virtual float Alpha
    {
        get { return alpha; }
        set { alpha = value; }
    }

    public virtual void Awake()
    {
        mainTransform = transform;
    }

    public virtual void Initialize()
    {
        swapComponent = GetComponent<FieldObjectSwapComponent>();
        moveComponent = GetComponent<FieldObjectMoveComponent>();
    }

    public virtual void Blow() { }

    public virtual void PlayEffect()
    {
		animationPlayingBlow = true;
    }

	public virtual void PlayEffect(float x, float y)
	{

	}

    public virtual void Update() { }

    public void SetXandY(Vector2 vec)
    {		
		mainTransform.localPosition = new Vector3((vec.x + animationOffset.x + offset.x - GameConfig.FIELD_WIDTH / 2f + GameConfig.CELL_SIZE_X / 2f) / CameraControls.PixelsPerUnit, 
			-(vec.y - animationOffset.y - offset.y - GameConfig.FIELD_HEIGHT / 2f - GameConfig.CELL_SIZE_Y / 2f) / CameraControls.PixelsPerUnit , z);

        _y = vec.y;
        Y = vec.y;
        _x = vec.x;
        X = vec.x;              
    }
    /// <summary>
    /// Creates the object at the origin, then parents it and resets its local scale to one.
    /// mainTransform is assigned before x and y because the y and z setters write through it. Grid
    /// x maps linearly, so column 3 with CELL_SIZE_X 100 gives x = 300. arrived starts true, so the
    /// object counts as settled until a move begins.
    /// </summary>
    protected static T Create<T>(float x, float y, GameObject instance, string name, GameObject parentGO) where T : FieldObject
    {
        GameObject go = Instantiate(instance, Vector3.zero, Quaternion.Euler(Vector3.zero));
        
        Vector3 scale =	Globals.field.container.gameObject.transform.localScale;
		
		go.transform.parent = parentGO.transform;

		go.transform.localScale = Vector3.one;

        go.name = name + "_" + x + "_" + y;

        T obj = go.GetComponent<T>();
        obj.mainTransform = go.transform;
		obj.x = x * GameConfig.CELL_SIZE_X;
		obj.y = GameConfig.Get_Y_Height(y);
        obj.position = new Vector2(x, y);
        obj.arrived = true;
        obj.collider2D = obj.GetComponent<Collider2D>();

		return obj;
    }

    /// <summary>
    /// The destroyed flag keeps Destroy from being queued twice when this method is reached more
    /// than once, for example through Remove after a direct call.
    /// </summary>
    public virtual void DestroyObject()
    {
        animationPlayingBlow = false;
        if (!destroyed)
        {
            destroyed = true;
            Destroy(gameObject);
        }
    }
    public virtual void Remove(bool onlyFromField = false) 
	{
		removed = true;
		DestroyObject();
	}

    public virtual void SetDestinationCell(GameCell newCell)
    {
		playLanding = true;
    }

    public virtual void SetReferences(GameCell newCell)
    {

    }

    /// <summary>
    /// Does nothing for a null path. SetReferences receives the end cell before any movement
    /// starts. moveComponent comes from Initialize, which must have run first, because only
    /// setViewDestinationCell checks it for null.
    /// </summary>
    public virtual void SetDestinationPathAndWait(FieldObjectPath path, int startCell, Action<FieldObject> startCallBack = null, Action<FieldObject> arrivedCallBack = null)
    {
        if (path == null)
            return;
        playLanding = true;
        SetReferences(path.GetEndPath());
        moveComponent.SetViewDestinationPathEndWait(path, startCell, startCallBack, arrivedCallBack);
    }
	public void setViewDestinationCell(GameCell newCell)
	{
		if (moveComponent != null)
			moveComponent.SetViewDestinationCell(newCell);
	}
    /// <summary>
    /// Skipped for cells blocked for swapping in the tutorial, so cell must be set.
    /// </summary>
    public virtual void Hightlight()
    {
        if (cell.swapBlockInTutorial)
            return;
        animator.SetTrigger("hightlight");
    }
    public virtual void HightlightLoop(bool value)
    {
        animator.SetBool("hightlightLoop", value);
    }
    /// <summary>
    /// Only a true value changes the colour; false returns without restoring it.
    /// </summary>
    public virtual void HightlightStatic(bool value)
    {

        if (spriteRenderer == null)
            return;
        float hightlight = 1.5f;

        if (value)
        {
            spriteRenderer.material.color = new Color(hightlight, hightlight, spriteRenderer.material.color.a);
        }

    }

    public virtual void MimicPlay() { }

    internal virtual void AnimatonUpdate() { }

    public virtual void LandingPlay()
    {
        StartCoroutine(LandingAnimation());
    }

    /// <summary>
    /// Bounces between the current position and a per-axis scaled copy of it, each half lasting
    /// landingTimeJump seconds. With the default 0.96 on y, y = 500 goes to 480 and back, so the
    /// bounce grows with y and is zero at y = 0. t can pass 1 on the last frame, but Vector3.Lerp
    /// clamps it, so each half ends exactly on its target.
    /// </summary>
    private IEnumerator LandingAnimation()
    {
        Vector3 startPos = new Vector3(x, y, z);
		Vector3 endPos = new Vector3(startPos.x * landingOffsetPos.x, startPos.y * landingOffsetPos.y, startPos.z * landingOffsetPos.z);

        float t = 0f;
        animator.SetTrigger("landing");
        while (t < 1f)
        {
			t += Time.deltaTime / landingTimeJump;
            LandingLerp(startPos, endPos, t);
            yield return null;
        }

        t = 0f;
        while (t < 1f)
        {
			t += Time.deltaTime / landingTimeJump;
            LandingLerp(endPos, startPos, t);
            yield return null;
        }

        playLanding = false;
    }

    private void LandingLerp(Vector3 start, Vector3 end, float t)
    {
        Vector3 currentPos = Vector3.Lerp(start, end, t);
        x = currentPos.x;
        y = currentPos.y;
        z = currentPos.z;
    }

    /// <summary>
    /// Replaces only the alpha channel, and a null renderer is ignored.
    /// </summary>
    protected void SetAlpha(SpriteRenderer renderer, float alpha)
    {
        if (renderer == null)
            return;

        Color color = renderer.color;
        renderer.color = new Color(color.r, color.g, color.b, alpha);
    }
}
