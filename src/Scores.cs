using UnityEngine;

/// <summary>
/// Очки. Система счета очков
/// </summary>
public class Scores 
{

    private static int _current = 0;
    /// <summary>
    /// Последний результат
    /// </summary>
    private static int lastScores;
    /// <summary>
    /// Результат за ход
    /// </summary>
    private static int moveScores;

    /// <summary>
    /// Запуск инициализации
    /// </summary>
    public static void Initialize()
    {
        // Handlers are removed before they are added, so calling Initialize repeatedly never
        // registers them twice.
        GameEvents.OnMoveEnd -= resetMoveScores;
        GameEvents.OnGameInitialized -= resetMoveScores;
        GameEvents.OnMoveEnd += resetMoveScores;
        GameEvents.OnGameInitialized += resetMoveScores;
    }

    /// <summary>
    /// Сброс показателей очков за ход
    /// </summary>
    public static void resetMoveScores()
    {
        moveScores = 0;
        lastScores = 0;
    }

    /// <summary>
    /// Обновление результата
    /// </summary>
    public static int current
    {

        get
        {
            return _current;
        }

        set
        {
            _current = value;
            GameEvents.OnScoresChange();
        }
    }

    /// <summary>
    /// Окно отображения очков
    /// </summary>
    /// <param name="scores">Кол-во очков, которые сейчас были заработанны за ход</param>
    /// <param name="showAnimation">Хотим ли мы сделать анимацию для эти очков</param>
    /// <param name="combination">Хотим ли мы все эти очки суммировать с предыдущими очками</param>
    /// <param name="fieldObject"></param>
    /// <param name="combinationLine"></param>
    public static void ShowScore(int scores, bool showAnimation = true, bool combination = true, FieldObject fieldObject = null, System.Collections.Generic.List<Ball> combinationLine = null,bool isBlocker=false)
	{
        int _scores = scores;
        int bonus = 0;
        // With combination, each award adds to the running chain since the last reset. Three
        // awards of 50 show 50, 100 and 150 and add 300 to the score.
        if (combination)
        {
            _scores = lastScores + scores;
            lastScores = _scores;
        }
        moveScores += _scores;
        
        // The animation path needs a non-null fieldObject.
        if (showAnimation && combination && fieldObject != null)
        {
            // For blockers, the popup is lowered by half a cell.
            ScoreAnimation scoreAnimationInstance = ScoreAnimation.Create(fieldObject.x, fieldObject.y -(isBlocker ? GameConfig.CELL_SIZE_Y/2:0), _scores + bonus, 1);
            scoreAnimationInstance.transform.localScale = Vector3.one;
            if (fieldObject is Ball)
            {
                Ball ball = fieldObject as Ball;
                // Special ball types keep the popup's default colour.
                if (ball.type != Ball.Type.TARGET
                    && ball.type != Ball.Type.LICORICE
                    && ball.type != Ball.Type.RAINBOW
                    && ball.type != Ball.Type.COCONUT)
                {
                    scoreAnimationInstance.SetColor(((Ball)fieldObject).colorId);
                }
            }
        }

        // Each assignment raises OnScoresChange, so every call fires it twice.
        current += bonus;
        current += _scores;
	}

}
