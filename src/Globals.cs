using UnityEngine;
using com.nova.core.gameEngine.match.match3Events.events;
using com.nova.core.gameEngine.gameObjects.properties;


/// <summary>
/// Глобальные параметры игрового процесса. 
/// </summary>
public class Globals
{
    private static GameField _field;
    public static MTRandom rand = new MTRandom(12345);

    private static GameState _state = GameState.IDLE;
    private static bool _inputBlocked = false;

    public static GameType gameType;

    /// <summary>
    /// Ссылка на игровое поле
    /// </summary>
    public static GameField field
    {
        get
        {
            return _field;
        }

        set
        {
            _field = value;
        }
    }


    /// <summary>
    /// Статус игрового процесса.
    /// </summary>
    public static GameState state
    {

        get
        {
            return _state;
        }

        set
        {
            _state = value;
            // Every assignment raises OnStateChange, even when the value does not change.
            GameEvents.OnStateChange();
        }
    }

    
    public static bool bombBlowing;
    
    /// <summary>
    /// Блокировка ввода.
    /// </summary>
    public static bool inputBlocked
    {
        get
        {
            // The value is computed from game state on each read. Input is blocked outside IDLE,
            // during level ending, or once moves and time are both used up. For example, 0 moves
            // with 30 time left stays unblocked. Coconut or level-start animations, a dialog other
            // than the tutorial on top, or a tutorial tap step also block input.
            if (state != GameState.IDLE || endGameInitialized || 
                gameEndingStarted || 
                (GameLevel.moves <= 0 && GameLevel.time <= 0) || 
                BallCoconut.animationPlaying || 
                LevelStartAnimation.Instance.animationPlaying || 
                (DialogManager.showList.Count > 0 && DialogManager.showList[0] != Tutorial.Instance) ||  
                tutorialTapStep)
                return true;
            return false;
        }
        set
        {
            _inputBlocked = value;
        }
    }

    /// <summary>
    /// Задержка тапа в обучении
    /// </summary>
    public static bool tutorialTapStep = false;

    /// <summary>
    /// Общее количество активных шаров на игровом поле.
    /// </summary>
    public static int activeBallsCount = 0;

    //Служебная переменная, для того чтобы определить когда конец уровня.
	public static int EndLevel = 1;


    /// <summary>
    /// Нужно ли показывать анимацию.
    /// </summary>
    public static bool ShowAnimation = true;
	
    /// <summary>
    /// Завершен ли уровень.
    /// </summary>
	public static bool endGameInitialized = false;
    /// <summary>
    /// Началась ли анимация завершення уровня ( взрывы конфет об землю).
    /// </summary>
	public static bool gameEndingStarted = false;


    /// <summary>
    /// Инициализирован ли уровень.
    /// </summary>
	public static bool initialized = false;


	public static bool isUserMove = false;

    /// <summary>
    /// Игра начата.
    /// </summary>
    public static bool gameStarted = false;

    public static int start_load = 0;

    public static int count_match = 0;

    public static bool unic_start = false;

    public static int start_load_level = 0;
}
