/*
 * A ball variant drawn with wings and eyes, where colorId picks the wing sprite. When sent to a
 * target, it runs a staged flight: it rises and grows, tilts, and flies right until a marker
 * leaves the camera view. It then jumps to a screen edge lined up with the target, and the
 * inherited target animation finishes the trip. Its own effects are overridden with empty bodies,
 * and its alpha applies to body, wings and eyes together.
 */
using UnityEngine;
using System.Collections;

public class PuzzleDrop: Ball
{

    [Header("PuzzleDrop:")] public Transform screenViewPoint;
    public SpriteRenderer wingRenderer;
    public SpriteRenderer eyesRender;
    public Sprite[] wings;

    [Header("TargetAnimationParametr:")] public float scaleFactor = 2.5f;
    public float timeUp = 0.35f;
    public float speedMoveBorderScree = 700f;
    public Vector3 angleRotation = new Vector3(0, 0, -15);

    #region update
    public override void initialize(int colorId)
    {
        base.initialize(colorId);
        // The scale is halved after base initialization, and AnimationUp later multiplies this
        // scale by scaleFactor.
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public override void Start()
    {
        // colorId is 1-based, so colorId 3 uses wings[2], and colorId must lie between 1 and
        // wings.Length.
        wingRenderer.sprite = wings[colorId - 1];
        base.Start();
        animator.SetFloat("colorIdFloat", (float)colorId);
        camera = Camera.main;
    }
    #endregion

    //------------------------------------------//
    #region graphics
    public static PuzzleDrop Create(float x, float y, int colorId = 1)
    {
        PuzzleDrop ball = FieldObject.Create<PuzzleDrop>(x, y, GameConfig.PUZZLE_DROP, "puzzleDrop", Globals.field.
            ballsContainer);
        ball.initialize(colorId);
        return ball;
    }
    //------------------------------------------//
    #endregion
    #region API

    //------------------------------------------//
    internal override void AnimatonUpdate()
    {
        // Run Eyes Anim
        if (state != State.FALLING && Random.Range(0, (int)(1f / Time.deltaTime) * 100) == 1)
        {
            // The blink fires when a random int in [0, (int)(1/deltaTime)*100) equals 1. At 60 fps
            // the range is 6000, at 30 fps it is 3000, so the chance works out to about once per
            // 100 seconds at any frame rate.
            animator.SetTrigger("eyes");
        }
        if (!arrived && !animator.GetBool("wing"))
        {
            // Keeps the wings flapping while the drop has not yet arrived.
            animator.SetTrigger("wing");
        }
    }

    /// <summary>
    /// These bodies are empty, so no base effect plays for this type.
    /// </summary>
    public override void PlayEffect()
    {
    }

    public override void PlayEffect(float x, float y)
    {
    }


    protected override IEnumerator StartAnimationToTarget(TargetItem target, Quaternion endRotation)
    {
        // Disabling the component stops its Update callbacks during the flight.
        enabled = false;
        yield return StartCoroutine(AnimationUp());
        // z is pinned to -5 after the rise and again after the tilt, because AnimationUp moves z
        // to 0 plus offsetAnimationPosition.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5);
        yield return StartCoroutine(Rotation(transform.rotation * Quaternion.Euler(angleRotation)));
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5);

        yield return StartCoroutine(MoveToBorderScreen());

        TargetItemUIView targetItemInUI = null;
        // The drop is moved to a screen edge lined up with the target's UI item, and the base
        // animation then flies it in from there.
        Vector3 endPositions = GetAnimationEndPositionTargetUsePosition(target.novaType, out targetItemInUI);
        Vector3 result = StartTargetPosition(endPositions);
        transform.position = result;

        yield return StartCoroutine(base.StartAnimationToTarget(target, endRotation));
    }

    protected IEnumerator AnimationUp(bool rotation = false)
    {
        animator.SetTrigger("wing");

        Vector3 startPosition = transform.position;
        Vector3 startScale = transform.localScale;
        Quaternion startRotatation = transform.rotation;
        Quaternion endRotation = Quaternion.identity;
        Vector3 endPosition = new Vector3(startPosition.x, startPosition.y, 0) + offsetAnimationPosition;
        // The end scale is scaleFactor times the start, so 0.5 becomes 1.25 with the default of
        // 2.5.
        Vector3 endScale = startScale * scaleFactor;
        float t = 0f;
        while (t < 1f)
        {
            // t advances so the rise lasts timeUp seconds, and 0.35 s is about 21 frames at 60
            // fps. Lerp clamps t, so the last step lands exactly on the end values.
            t += Time.deltaTime / timeUp;
            transform.position = Vector3.Lerp(startPosition, endPosition, t);
            transform.localScale = Vector3.Lerp(startScale, endScale, t);
            if (rotation)
            {
                transform.rotation = Quaternion.Lerp(startRotatation, endRotation, t);
            }
            yield return null;
        }
    }

    protected IEnumerator Rotation(Quaternion rotation)
    {
        Quaternion startRotatation = transform.rotation;
        float t = 0f;
        while (t < 1)
        {
            // The tilt uses the same timeUp duration as the rise.
            t += Time.deltaTime / timeUp;
            transform.rotation = Quaternion.Lerp(startRotatation, rotation, t);
            yield return null;
        }
    }

    protected IEnumerator MoveToBorderScreen(System.Action callBack = null)
    {
        animator.SetTrigger("wing");

        float timeDeltaTime = 0f;
        Camera camera = Camera.main;
        Vector3 viewPointStart = camera.WorldToViewportPoint(screenViewPoint.position);
        Vector3 viewPointCurrent = viewPointStart;
        float zValue = transform.position.z;
        // The loop runs while the marker is inside the viewport or its viewport point has not
        // changed yet, so at least one step is taken even when it starts outside.
        while (CameraViewPosition(viewPointCurrent) || viewPointCurrent == viewPointStart)
        {
            timeDeltaTime = Time.deltaTime;
            // x increases by speedMoveBorderScree units per second, and z is restored every frame.
            x += speedMoveBorderScree * timeDeltaTime;
            viewPointCurrent = camera.WorldToViewportPoint(screenViewPoint.position);
            transform.position = new Vector3(transform.position.x, transform.position.y, zValue);
            yield return null;
        }

        if (callBack != null)
        {
            // The callback is invoked once, after the marker has left the view.
            callBack();
            callBack = null;
        }
    }

    private bool CameraViewPosition(Vector3 position)
    {
        // Viewport coordinates run from 0 to 1 on each axis, and anything outside that range is
        // off screen.
        return (position.x >= 0 && position.x <= 1 && position.y >= 0 && position.y <= 1);
    }

    private Vector3 StartTargetPosition(Vector3 positionEnd)
    {
        Camera camera = Camera.main;
        // With MainGame active, the drop enters from the left edge at the target's screen height.
        // Otherwise it enters from the top edge (pixelHeight) at the target's screen x.
        if (MainGame.Instance.gameObject.activeSelf)
        {
            return CalculatePositionX(camera, positionEnd, 0);
        }
        else
        {
            return CalculatePositionY(camera, positionEnd, camera.pixelHeight);
        }
    }

    private Vector3 CalculatePositionX(Camera camera, Vector3 positionEnd, float scrrenX)
    {
        Vector3 siceScreen = camera.WorldToScreenPoint(positionEnd);
        Vector3 newScreenPostion = new Vector3(scrrenX, siceScreen.y, camera.nearClipPlane);
        // nearClipPlane serves as the depth for the back projection, and z is then replaced with
        // the drop's own z.
        Vector3 backWorld = camera.ScreenToWorldPoint(newScreenPostion);
        backWorld.z = transform.position.z;
        return backWorld;
    }

    private Vector3 CalculatePositionY(Camera camera, Vector3 positionEnd, float scrrenY)
    {
        Vector3 siceScreen = camera.WorldToScreenPoint(positionEnd);
        Vector3 newScreenPostion = new Vector3(siceScreen.x, scrrenY, camera.nearClipPlane);
        Vector3 backWorld = camera.ScreenToWorldPoint(newScreenPostion);
        backWorld.z = transform.position.z;
        return backWorld;
    }

    #endregion
    //------------------------------------------//

    public override float Alpha
    {
        get { return alpha; }
        set
        {
            alpha = value; 
            SetAlpha(spriteRenderer, alpha); 
            SetAlpha(wingRenderer, alpha); 
            SetAlpha(eyesRender, alpha); 
        }
    }
}
