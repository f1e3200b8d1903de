/*
 * Represents a coloured piece on the field. Start picks the sprite from colorId, sets up the
 * animator and subscribes to the move-end and all-balls-fell events, which reset removeAfterBlow
 * and fromSwap. Update drives movement (except while shuffling), rare idle animations, and drag
 * checks when the game is idle. Blow plays the effect and calls Remove, which unlinks the cell and
 * calls DestroyObject; DestroyObject drops the event subscriptions. ChangeType swaps this ball for
 * a special subclass at the same spot.
 */
using UnityEngine;

[RequireComponent(typeof(FieldObjectMoveComponent))]
[RequireComponent(typeof(FieldObjectSwapComponent))]
public class Ball : FieldObject
{

  /// <summary>
  /// ChangeType builds a replacement only for RAINBOW, STRIPPED, BOMB, FISH and COCONUT; every
  /// other value makes it return null.
  /// </summary>
  public enum Type
  {

    SIMPLE = 0,
    TARGET = 1,
    STRIPPED = 2,
    BOMB = 3,
    RAINBOW = 4,
    COCONUT = 5,
    FISH = 6,
    LICORICE = 7,
    TIMEBOMB = 8,
    TCOMBO = 9,
    CANNON_BOOST = 10

  }

  /// <summary>
  /// AnimatonUpdate and MimicPlay skip their random animations while the state is FALLING.
  /// </summary>
  public enum State
  {
    IDLE,
    FALLING,
    SWAPPING,
    REMOVING,
    SHUFFELING
  }

  public static string BREAK_CHECKING = "Ball::BREAK_CHECKING";
  public static string COMBINATED = "Ball::COMBINATED";
  public static string NOT_COMBINATED = "Ball::NOT_COMBINATED";

  [Header("Ball")]
  public Ball.State state = Ball.State.IDLE;
  public Ball.Type type = Ball.Type.SIMPLE;
  public MarkerView marker;
  private bool _haveTime = false;

  /// <summary>
  /// Флаг наличия таймера
  /// </summary>
  public bool haveTime
  {
    get
    {
      return _haveTime;
    }
    // Setting true shows the "TimeChip" child and hands colorId to its animator, so colorId should
    // already be set. Setting false only stores the flag and leaves the chip as it is.
    set
    {
      _haveTime = value;
      if (_haveTime)
      {
        mainTransform.FindChild("TimeChip").gameObject.SetActive(true);
        mainTransform.FindChild("TimeChip").GetComponent<Animator>().SetInteger("colorId", colorId);
      }
    }
  }

  /// <summary>
  /// Indexed by colorId - 1, so colorIds are one-based: colorId 3 shows ballsSprites[2]. A SIMPLE
  /// ball needs colorId from 1 to ballsSprites.Length.
  /// </summary>
  public Sprite[] ballsSprites;
  public int colorId = 0;
  public bool dropPause = false;
  /// <summary>
  /// Set back to true on every move end and when all balls have fallen. ChangeType sets it false on
  /// the replacement ball it creates.
  /// </summary>
  public bool removeAfterBlow = true;
  public bool removable = true;
  internal bool fromSwap = false;




  public bool fromLolipop = false;
  public bool activated = false;
  public bool blowed;

  public virtual void Start()
  {
    removable = true;
    blower = Ball.Type.SIMPLE;
    // Only SIMPLE balls take their sprite from ballsSprites here. initialize has already stored
    // colorId by this point, because Create calls it right after spawning and Unity runs Start
    // later.
    if (this.type == Type.SIMPLE)
    {
      spriteRenderer.sprite = ballsSprites[colorId - 1];
    }
    if (animator == null)
    {
      animator = gameObject.AddComponent<Animator>();
    }
    
    animator.runtimeAnimatorController = animationController;
    animator.SetInteger("colorId", colorId);
    animator.SetBool("initialized", true);
    // These handlers keep the ball referenced from static events until DestroyObject removes them.
    GameEvents.OnMoveEnd += OnMoveEndHandler;
    GameEvents.OnAllBallsFelldown += OnAllBallsFelldownHandler;

    camera = Camera.main;
  }
  public void OnMoveEndHandler()
  {
    removeAfterBlow = true;
  }

  public virtual void OnAllBallsFelldownHandler()
  {
    removeAfterBlow = true;
    fromSwap = false;
  }

  public bool isMouseDown = false;

  public override void Update()
  {
    base.Update();

    // A removed ball neither moves nor animates, but it still checks for drags below.
    if (!removed) {
      if (Globals.state != GameState.SHUFFELING) {
        moveComponent.UpdateMove();
      }
      AnimatonUpdate();
    }

    if (Globals.state == GameState.IDLE && swapComponent != null) {
      swapComponent.CheckDrag();
    }
  }

  public void FinishMimic()
  {
  }

  internal override void AnimatonUpdate()
  {
    // Reading MarkerActive also switches the marker object on or off to match
    // activeInGenerateBall.
    if(!MarkerActive) {
      return;
    }
    // Random.Range with ints excludes the upper bound. At 60 fps, (int)(1/0.0167) is 60, times 100
    // gives 6000, so the chance is 1 in 6000 per frame. That is about once per 100 seconds at any
    // frame rate.
    if (state != State.FALLING && UnityEngine.Random.Range(0, (int)(1 / UnityEngine.Time.deltaTime) * 100) == 1)
    {
      marker.UpdateAnimation();
    }
  }

  public override void MimicPlay() {
    // Uses the same frame-rate-scaled odds as AnimatonUpdate, about once per 100 seconds while not
    // falling.
    if (state != State.FALLING && UnityEngine.Random.Range(0, (int)(1 / UnityEngine.Time.deltaTime) * 100) == 1) {
      base.MimicPlay();
      animator.SetTrigger("mimicPlay");
    }
  }

  /// <summary>
  /// Stores colorId before Start runs, because Start reads it for the sprite and the animator.
  /// </summary>
  public virtual void initialize(int colorId)
  {
    base.Initialize();
    this.colorId = colorId;
    transform.localScale = Vector3.one ;
  }

  public void FallAnimationEnd()
  {
    animator.SetBool("falling", false);
    animator.speed = 1f;
  }

  /// <summary>
  /// Freezes the animator. FallAnimationEnd is what sets speed back to 1 and clears "falling".
  /// </summary>
  public void FallEnd()
  {

    animator.speed = 0f;

  }
  public override void Blow()
  {

    // A ball in a blocked cell ignores the blow entirely. The effect plays only once, while no
    // blow animation is already running.
    if (!cell.isBlocked)
    {
      if (playBlowAnimation && !animationPlayingBlow)
      {
        PlayEffect();
      }
      Remove();
    }
  }

  public override void Remove(bool onlyFromField = false)
  {
    // Setting removed first stops Update from moving or animating the ball. The cell link is
    // cleared only when the ball has a cell.
    removed = true;
    if (cell != null)
    {     
      cell.ball = null;
    }
    DestroyObject();
  }

  public void activate()
  {
    activated = true;
  }

  internal bool inLine = false;

  public bool horizontal = false;
  public bool isBigHorizontal = false;

  public UnityEngine.RuntimeAnimatorController animationController;
  public UnityEngine.RuntimeAnimatorController blowAnimation;

  public override void DestroyObject()
  {
    // Unsubscribes on every call, even when the object is already destroyed. If the base destroy
    // throws, it is tried once more inside a lock; a second exception propagates.
    GameEvents.OnMoveEnd -= OnMoveEndHandler;
    GameEvents.OnAllBallsFelldown -= OnAllBallsFelldownHandler;
    if (!destroyed) {
      try {
        base.DestroyObject();
      }
      catch (System.Exception) {
        lock (this) {
          base.DestroyObject();
        }
      }
    }
    animationPlayingBlow = false;
  }

  public static Ball Create(float x, float y, int colorId = -1)
  {
    Ball newBall = Create<Ball>(x, y, GameConfig.BALL_SIMPlE_GRAPHIC, "ball", Globals.field.ballsContainer);

    // -1 picks a random colour. Adding one keeps the id one-based, matching the colorId - 1 sprite
    // index.
    if (colorId == -1)
    {
      newBall.initialize(Globals.rand.next(GameLevel.current.ballsCount)+1);
    }
    else
    {
      newBall.initialize(colorId);
    }

    return newBall;
  }

  protected new Camera camera;

  

  /// <summary>
  /// Builds the replacement at this ball's position with the same colorId and returns it. The
  /// replacement becomes the cell's pretendentBall and the cell's ball slot is cleared. This ball
  /// is then destroyed. For types with no case it returns null and leaves this ball untouched.
  /// </summary>
  public Ball ChangeType(Ball.Type newType, bool horizontal = false, int id = 0)
  {
    Ball ball = null;
    Glass glass = GameCell.GetGlass(this.position);
    switch (newType)
    {
      case Ball.Type.RAINBOW:
        SoundControl.playSound("sound_create_color");
        ball = BallBomb.CreateBallBomb(position.x, position.y, colorId);
        break;
      case Ball.Type.STRIPPED:
        SoundControl.playSound("sound_create_stripes");
        ball = BallStripped.CreateBallStripped(position.x, position.y, colorId, horizontal);
        break;
      case Ball.Type.BOMB:
        SoundControl.playSound("sound_create_ninja");
        ball = BallWrapped.CreateBallWrapped(position.x, position.y, colorId);
        break;
      case Ball.Type.FISH:
        ball = BallFish.CreateBallFish(position.x, position.y, colorId);
        break;
      case Ball.Type.TARGET:
        break;
      case Ball.Type.COCONUT:
        ball = BallCoconut.CreateBallCoconut(position.x, position.y, colorId);
        break;
    }
    if (ball == null)
    {
      return null;
    }
    type = newType;
    ball.type = newType;
    ball.x = this.x;
    ball.y = this.y;
    if (cell != null)
    {
      if (!gameObject.GetComponent<Animator>())
        animator = gameObject.AddComponent<Animator>();
      cell.ball = null;
      cell.pretendentBall = ball;
    }
    ball.removeAfterBlow = false;
    DestroyObject();
    return ball;
  }

  /// <summary>
  /// The getter has a side effect: every read sets the marker object's active state. With no marker
  /// it returns false and the setter does nothing.
  /// </summary>
  public bool MarkerActive {
    get {
      if (marker != null) {
        marker.gameObject.SetActive(marker.activeInGenerateBall);
        return marker.activeInGenerateBall;
      }
      return false;
    }
    set {
      if (marker != null) {
        marker.activeInGenerateBall = value;
        marker.gameObject.SetActive(marker.activeInGenerateBall);
      }
    }
  }

  public override float Alpha {
    get {
      return alpha;
    }
    set {
      alpha = value;
      SetAlpha(spriteRenderer, alpha);
      // The marker fades with the ball only while it is active.
      if (marker != null && marker.activeInGenerateBall) {
        marker.SetAlpha(alpha);
      }
    }
  }

  public override void PlayEffect()
  {
    if (!playEffect)
    {
      return;
    }
    // Spawns blowAnimation at the ball's position at double scale, tinted through its colorId
    // parameter. Nothing spawns when playEffect is false.
    var animation = CustomAnimation.Create(x, y, blowAnimation);
    animation.transform.localScale = new Vector2(2, 2);
    animation.animator.SetInteger("colorId", colorId);
    base.PlayEffect();
  }

  public override void SetDestinationCell(GameCell newCell) {
    base.SetDestinationCell(newCell);
    // References are linked before the view is sent toward the new cell.
    SetReferences(newCell);
    setViewDestinationCell(newCell);
  }

  public override void SetReferences(GameCell newCell) {
    base.SetReferences(newCell);
    // Links both ways: the ball points at the cell and the cell's ball points back.
    cell = newCell;
    newCell.ball = this;
  }
}
