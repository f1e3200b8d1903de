/*
 * Serves as a global publish/subscribe hub built from static delegate fields: code adds handlers
 * to a public field with += and raises the event by invoking that field directly. Each public
 * field is initialized by copying a private event declared further down. None of those events has
 * handlers when the type initializes, so every public field starts as null. Initialize appends an
 * empty anonymous handler to most public fields so they can be invoked with no real subscribers,
 * which means it has to run before any of those fields is raised. The nested delegate types at the
 * end give the signatures for parameterless events and for events carrying a task, glass, blocker,
 * ball or a pair of field objects.
 */
using System;

/// <summary>
/// Класс отвечает за все связанное с игровыми событиями.
/// </summary>
internal class GameEvents
{

    #region GameEvent Booster

    /// <summary>
    /// Private counterpart with the same signature as the public field below; nothing links the
    /// two, so handlers added to one never reach the other.
    /// </summary>
    private static Action<Booster> _OnBoosterActiveButtonClick;
    /// <summary>
    /// Has no initializer, so it stays null until Initialize appends its empty handler.
    /// </summary>
    public static Action<Booster> OnBoosterActiveButtonClick;

    #endregion
    #region GameEvent MaxRevardSession

    /// <summary>
    /// A plain field rather than an event; it is still null when OnMaxRewardSession copies it.
    /// </summary>
    private static Action _OnMaxRewardSession;

    #endregion

    /// <summary>
    /// The initializer copies the reference the private event holds at type initialization, which
    /// is null. Because delegates are immutable, a later += on this field builds a new delegate
    /// that is stored only here, and the private event keeps its own separate list. The same holds
    /// for every field in this block.
    /// </summary>
    public static Action OnFirstConnect = _OnFirstConnect;
    public static Action OnLevelStartAniamtionEnd = _OnLevelStartAniamtionEnd;
    public static Action OnSoundSettingsChanged = _OnSoundSettingsChanged;
    public static Action OnScreenSizeChanged = _OnScreenSizeChanged;
    public static Action OnChangeUser = _OnChangeUser;
    /// <summary>
    /// GameEvent has the same shape as Action but is a different delegate type, so an Action value
    /// cannot be assigned to a GameEvent field without wrapping it.
    /// </summary>
    public static GameEvent OnDailyBonusClaimed = _OnDailyBonusClaimed;
    public static Action<TargetItem> OnIngradientsUpdated = _OnIngradientsUpdated;
    public static BallEventType OnBallBlowed = _OnBallBlowed;
    public static GameEvent OnStateChange = _OnStateChange;
    /// <summary>
    /// Initialize gives this field no empty handler, and the same is true of OnLocanizationChanged,
    /// OnBallRemoved, OnUserMoveFinished and OnTaskDone. Each of them stays null until something
    /// subscribes, so it must be null-checked before it is invoked.
    /// </summary>
    public static GameEvent OnMoveEnd = _OnMoveEnd;
    public static GameEvent ChangePay = _ChangePay;
    public static GameEvent BeforeOnMoveEnd = _BeforeOnMoveEnd;
    public static GameEvent OnMoveEndAfterUserMove = _OnMoveEndAfterUserMove;
    public static GameEvent OnMovesChanged = _OnMovesChanged;
    public static GameEvent OnFieldInitialized = _OnFieldInitialized;
    public static GameEvent OnScoresChange = _OnScoresChange;
    public static GameEvent OnGameInitialized = _OnGameInitialized;
    public static GameEvent OnLocanizationChanged = _OnLocanizationChanged;
    public static GameEvent OnCandyBlowed = _OnCandyBlowed;
    public static GameEvent OnUsedAddMoves = _OnUsedAddMoves;
    public static GameEvent AddTimeBombMovies = _AddTimeBombMovies;
    public static GameEvent OnMovesAnimationEnd = _OnMovesAnimationEnd;
    public static GameEvent OnAddMovesAnimationPlay = _OnAddMovesAnimationPlay;
    public static GameEvent EndGameDialogClosed = _EndGameDialogClosed;
    /// <summary>
    /// GameLevel checks this for null and then raises it when the remaining moves drop from a
    /// positive value to zero.
    /// </summary>
    public static Action ZeroMoveCount = _ZeroMoveCount;
    public static FieldObjectSwapEventType OnCellSwapEnd = _OnCellSwapEnd;
    public static BallEventType OnBoosterBombUsed = _OnBoosterBombUsed;
    public static Action<FieldObject> OnFieldObjectSelected = _OnFiedlObjectSelected;
    public static Action OnMaxRewardSession = _OnMaxRewardSession;
    public static BallEventType OnBallSelected = _OnBallSelected;
    public static GlassEventType OnGlassSelected = _OnGlassSelected;
    public static BlockerEventType OnBlockerSelected = _OnBlockerSelected;
    public static Action<FieldObject> OnFieldObjectSwapped = _OnFieldObjectSwapped;
    public static BallEventType OnBoosterSpawn = _OnBoosterSpawn;
    public static BallEventType OnBallRemoved = _OnBallRemoved;
    public static GameEvent OnFinishBallsSwap = _OnFinishBallsSwap;
    public static GameEvent OnFinishBallsSwapAnimation = _OnFinishBallsSwapAnimation;
    public static GameEvent OnFinishBallsSwapDestruction = _OnFinishBallsSwapDestruction;
    public static GameEvent OnLivesUpdated = _OnLivesUpdated;
    public static GameEvent OnAllBallsFelldown = _OnAllBallsFelldown;
    /// <summary>
    /// GameLevel.Initialize subscribes its move counter here with a remove-then-add pair, so
    /// repeated level starts do not stack that handler.
    /// </summary>
    public static GameEvent OnUserMoveFinished = _OnUserMoveFinished;
    public static TaskEventType OnTaskDone = _OnTaskDone;
    public static BallEventType OnBallCreated = _OnBallCreated;
    public static FieldObjectSwapEventType OnBallSwapStart = _OnBallSwapStart;
    public static FieldObjectSwapEventType OnCellSwapStart = _OnCellSwapStart;

    #region FirstConnect
    private static event Action _OnFirstConnect;
    #endregion

    #region OnLevelStartAnimationEnd
    private static event Action _OnLevelStartAniamtionEnd;
    #endregion

    #region OnSoundSettingChanged
    private static event Action _OnSoundSettingsChanged;
    #endregion    

    #region OnScreenSizeChanged
    private static event Action _OnScreenSizeChanged;
    #endregion

    #region OnChangeUser
    private static event Action _OnChangeUser;
    #endregion    

    #region OnDailyBonusClaimed
    private static event GameEvent _OnDailyBonusClaimed;
    #endregion

    #region OnIngradientsUpdated
    private static event Action<TargetItem> _OnIngradientsUpdated; 
    #endregion

    #region OnBoosterBlow
    private static event BallEventType _OnBallBlowed;
    #endregion

    #region OnStateChanged
    private static event GameEvent _OnStateChange;
    #endregion

    #region OnMoveEnd
    private static event GameEvent _OnMoveEnd;
    #endregion

    #region ChangePay
    private static event GameEvent _ChangePay;
    #endregion

    #region BeforeOnMoveEnd
    private static event GameEvent _BeforeOnMoveEnd;
    #endregion

    #region OnMoveEndAfterUserMove
    private static event GameEvent _OnMoveEndAfterUserMove;
    #endregion

    #region OnMovesChanged
    private static event GameEvent _OnMovesChanged;
    #endregion


    #region OnFieldInitialized
    private static event GameEvent _OnFieldInitialized;
    #endregion

    #region OnScoresChange
    private static event GameEvent _OnScoresChange;
    #endregion

    #region OnGameInitialized
    private static event GameEvent _OnGameInitialized;
    #endregion

    #region OnLocanizationChanged
    private static event GameEvent _OnLocanizationChanged;
    #endregion

    #region OnCandyBlowed
    private static event GameEvent _OnCandyBlowed;
    #endregion

    #region OnUsedAddMoves
    private static event GameEvent _OnUsedAddMoves;
    #endregion

    #region AddTimeBombMoves
    private static event GameEvent _AddTimeBombMovies;
    #endregion

    #region OnMovesAnimationEnd
    private static event GameEvent _OnMovesAnimationEnd;
    #endregion

    #region OnAddMovesAnimationPlay
    private static event GameEvent _OnAddMovesAnimationPlay;
    #endregion

    #region OnEndGameDialogClosed
    private static event GameEvent _EndGameDialogClosed;
    #endregion

    #region OnZeroMovesCount
    /// <summary>
    /// Unlike its neighbours this event is public, so code outside the class can add or remove
    /// handlers on it but cannot invoke it or read its value.
    /// </summary>
    public static event Action _ZeroMoveCount;
    #endregion

    #region OnCellSwapEnd
    private static event FieldObjectSwapEventType _OnCellSwapEnd; 
    #endregion

    #region OnBoosterUsed
    private static event BallEventType _OnBoosterBombUsed;
    #endregion

    #region OnFieldObjectSelected
    private static event Action<FieldObject> _OnFiedlObjectSelected;
    #endregion

    #region OnBallSelected
    private static event BallEventType _OnBallSelected;
    #endregion

    #region OnGlassSelected
    private static event GlassEventType _OnGlassSelected; 
    #endregion

    #region OnBlockerSelected
    private static event BlockerEventType _OnBlockerSelected;
    #endregion

    #region OnBallsSwap
    private static event Action<FieldObject> _OnFieldObjectSwapped;
    #endregion

    #region OnBoosterSpawn
    private static event BallEventType _OnBoosterSpawn;
    #endregion

    #region OnBallRemoved
    private static event BallEventType _OnBallRemoved;
    #endregion

    #region OnFinishBallsSwap
    private static event GameEvent _OnFinishBallsSwap;
    #endregion

    #region OnFinishBallsSwapAnimation
    private static event GameEvent _OnFinishBallsSwapAnimation;
    #endregion

    #region OnFinishBallsSwapDestruction
    private static event GameEvent _OnFinishBallsSwapDestruction;
    #endregion

    #region OnLivesUpdated
    private static event GameEvent _OnLivesUpdated;
    #endregion

    #region OnAllBallsFelldown
    private static event GameEvent _OnAllBallsFelldown;
    #endregion

    #region OnUserMoveFinished
    private static event GameEvent _OnUserMoveFinished;
    #endregion

    #region OnTaskDone
    private static event TaskEventType _OnTaskDone;
    #endregion

    #region OnBallCreated
    private static event BallEventType _OnBallCreated;
    #endregion

    #region OnBallSwapStart
    private static event FieldObjectSwapEventType _OnBallSwapStart;
    #endregion

    #region OnCellSwapStart
    private static event FieldObjectSwapEventType _OnCellSwapStart; 

    #endregion

    #region Initialize
    /// <summary>
    /// Appends one no-op handler to each listed field, so invoking a field that holds only the
    /// no-op does nothing instead of throwing NullReferenceException. Because += always appends,
    /// each further call adds one more no-op to every list. Handlers subscribed after this call run
    /// after the no-op.
    /// </summary>
    public static void Initialize()
    {
        OnFirstConnect += delegate { };

        OnStateChange += delegate { };


        OnChangeUser += delegate { };
        OnFieldInitialized += delegate { };

        OnScoresChange += delegate { };
        OnGameInitialized += delegate { };
        OnMovesChanged += delegate { };
        OnCandyBlowed += delegate { };
        OnUsedAddMoves += delegate { };
        AddTimeBombMovies += delegate { };

        OnMoveEndAfterUserMove += delegate { };
        OnMovesAnimationEnd += delegate { };
        OnAddMovesAnimationPlay += delegate { };
        OnAllBallsFelldown += delegate { };
        OnDailyBonusClaimed += delegate { };
        OnLivesUpdated += delegate { };
        OnScreenSizeChanged += delegate { };
        OnSoundSettingsChanged += delegate { };
        EndGameDialogClosed += delegate { };
        OnLevelStartAniamtionEnd += delegate { };
        ChangePay += delegate { };
        OnBallCreated += delegate { };
        OnBallSelected += delegate { };
        OnIngradientsUpdated += delegate { };
        OnBallBlowed += delegate { };
        OnBoosterBombUsed += delegate { };
        OnBoosterSpawn += delegate { };
        OnGlassSelected += delegate { };
        OnBlockerSelected += delegate { };
        BeforeOnMoveEnd += delegate { };

        OnBallSwapStart += delegate { };
        OnCellSwapStart += delegate { };
        OnCellSwapEnd += delegate { };
        OnFieldObjectSwapped += delegate { };
        OnFieldObjectSelected += delegate { };

        ZeroMoveCount += delegate { };

        OnBoosterActiveButtonClick += delegate { };

        OnFinishBallsSwap += delegate { };
        OnFinishBallsSwapAnimation += delegate { };
        OnFinishBallsSwapDestruction += delegate { };

        OnMaxRewardSession += delegate { };

    }
    #endregion

    #region GameEvent
    /// <summary>
    /// Signature of the parameterless events declared with it.
    /// </summary>
    public delegate void GameEvent();
    #endregion
    #region TaskEvent
    /// <summary>
    /// Passes the Task an event concerns; OnTaskDone and its private counterpart are the only
    /// fields of this type.
    /// </summary>
    public delegate void TaskEventType(Task sender); 
    #endregion
    #region GlassEvent
    public delegate void GlassEventType(Glass sender);
    #endregion
    #region BlockerEvent
    public delegate void BlockerEventType(Blocker sender);
    #endregion
    #region BallEvent
    /// <summary>
    /// Shared by the ball events (created, selected, removed, blown, booster spawn and booster bomb
    /// use), each of which passes the Ball involved.
    /// </summary>
    public delegate void BallEventType (Ball sender);
    #endregion
    #region FieldObjectSwapEvent
    /// <summary>
    /// Passes both objects of a swap in the order selected, then target; the two swap-start events
    /// and OnCellSwapEnd use this type.
    /// </summary>
    public delegate void FieldObjectSwapEventType(FieldObject selected, FieldObject target);
    #endregion
}
