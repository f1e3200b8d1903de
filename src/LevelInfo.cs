using UnityEngine;
using System.Collections.Generic;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;

/// <summary>
/// Класс содержащий в себе информацию об уровне
/// </summary>
public class LevelInfo 
{
    /// <summary>
    /// Идентификатор уровня
    /// </summary>
    public int id;
    /// <summary>
    /// Идентификатор эпизода.
    /// </summary>
    public int episodeId;
    /// <summary>
    /// Очки, необходимые для получения звезд
    /// </summary>
    public List<int> scoresStars;

    /// <summary>
    /// Часть уровня
    /// </summary>
    public int[] creationCells;
    /// <summary>
    /// Лучший результат
    /// </summary>
    public uint topScore;
    /// <summary>
    /// Счётчик игры на уровне.
    /// </summary>
    public int playCount 
    {
        get;
        set;
    }
    /// <summary>
    /// Название сценария.
    /// </summary>
    public string scenarioName
    {
        get;
        set;
    }
    /// <summary>
    /// Вариант сценария выполнения уровня.
    /// </summary>
    public int matches = 100;
    /// <summary>
    /// Количество шариков для обучения.
    /// </summary>
	public int ballsCount;
    /// <summary>
    /// Количество ходов.
    /// </summary>
    public int movesCount;
    /// <summary>
    /// Количество времени
    /// </summary>
    public int timeCount;
    /// <summary>
    /// Тип цели.
    /// </summary>
	public TaskManager.Type taskType;
    /// <summary>
    /// Идентификатор цели.
    /// </summary>
	public uint taskId;
    /// <summary>
    /// Заданный первый уровень
    /// </summary>
    public bool firstTime = true;
    public uint bestScore;
    /// <summary>
    /// Зерно генерации.
    /// </summary>
	public uint seed;
    /// <summary>
    /// Количество ингридиентов, обычно три.
    /// </summary>
	public int[] ingradientsOnField;
    /// <summary>
    /// Количество лакрицы, генерируемое за ход.
    /// </summary>
    public int licoriceSpawn;
    /// <summary>
    /// Максимальное количество лакрицы на поле.
    /// </summary>
	public int licoriceMax;

    #region TimeBomb
    /// <summary>
    /// Количество ходов для взрыва бомбы.
    /// </summary>
	public int timebombExplosionTurns;
    /// <summary>
    /// Количество генерируемых бомб.
    /// </summary>
    public int timebombSpawn;
    /// <summary>
    /// Максимальное количество бомб на поле.
    /// </summary>
	public int timebombMax;

    
    #endregion
    
    /// <summary>
    /// Прошлый результат
    /// </summary>
    public int lastScores;
    /// <summary>
    /// Список целей
    /// </summary>
    public List<TargetItem> targetItems;

    /// <summary>
    /// Показывать номер на соседней кнопке
    /// </summary>
    public int playOnShowNumber;

    /// <summary>
    /// New instances start with 5 balls, taskId 1 and an empty goal list. matches is 100 and
    /// firstTime is true, both set by field initializers.
    /// </summary>
    public LevelInfo()
    {
        ballsCount = 5;
        targetItems = new List<TargetItem>();
        taskId = 1;
    }

    /// <summary>
    /// Возвращает список целей из Nova
    /// </summary>
    public List<Target> TargetsNova
    {
        get
        {
            // Every link of the engine chain is checked, so this returns null while the engine or
            // its level is not ready.
            if (com.nova.core.gameEngine.Game.Instance != null &&
                      com.nova.core.gameEngine.Game.Instance.Match3 != null &&
                      com.nova.core.gameEngine.Game.Instance.Match3.FieldLevel != null &&
                      com.nova.core.gameEngine.Game.Instance.Match3.FieldLevel.Targets != null)
            {
                return com.nova.core.gameEngine.Game.Instance.Match3.FieldLevel.Targets.Targets;
            }
            return null;
        }
    }

    /// <summary>
    /// Возвращает данные о цели
    /// </summary>
    /// <returns></returns>
    public Target GetNovaTarget(string targetType)
    {
        // Returns the first target whose IdTarget equals targetType, or null when none does. The
        // engine targets must already be available.
        for(int i =0; i< TargetsNova.Count; i++)
        {
            if (TargetsNova[i].IdTarget == targetType)
                return TargetsNova[i];
        }
        return null;
    }
}

/// <summary>
/// Объекты необходимого набора  
/// </summary>
public class TargetItem
{
    /// <summary>
    /// Содержит идентификатор конструктора
    /// </summary>
    public string novaType;
    /// <summary>
    /// Общее количество
    /// </summary>
    public int countTarget;
    /// <summary>
    /// Завершен ли сбор.
    /// </summary>
    public bool complite;
    /// <summary>
    /// Текущее количество
    /// </summary>
    public int currentTarget;
    /// <summary>
    /// Объекты представления
    /// </summary>
    public List<GameObject> viewObject;
}


/// <summary>
/// Получение данных об уровне
/// </summary>
internal class LevelsData
{
    /// <summary>
    /// Получение данных об уровне.
    /// </summary>
    internal static LevelInfo getLevel(CreateFieldData fieldData)
    {
        LevelInfo result = new LevelInfo();
        
        int levelId = 1;
        // A failed TryParse sets levelId to 0 and overwrites the 1 above, so a non-numeric LevelId
        // gives id 0.
        int.TryParse(fieldData.LevelId, out levelId);
        result.id = levelId;
        result.movesCount = fieldData.Moves;
        InitTargets(result, fieldData.LevelTargets);
        InitTask(result);
        InitEpisodId(result);
        
        // This path uses fixed star thresholds of 1000, 2000 and 3000. The level-number overload
        // takes its thresholds from the engine instead.
        result.scoresStars = new List<int>();
        result.scoresStars.Add(1000);
        result.scoresStars.Add(2000);
        result.scoresStars.Add(3000);
        return result;
    }

    /// <summary>
    /// Получение данных об уровне.
    /// </summary>
    internal static LevelInfo getLevel(int level)
    {
        
        // Returns null when the engine has no info for this level.
        com.nova.core.gameEngine.commonEngine.level.LevelInfoStart info = IncludeDll.instance.novaManager.GetLevelInfo(level);
        if (info != null)
        {
            LevelInfo result = new LevelInfo();
            result.id = level;

            result.scoresStars = info.Scores;
            InitTargets(result, info.Targets);
            InitTask(result);
            InitEpisodId(result);
            result.playCount = IncludeDll.instance.novaManager.GetCountPlay(level);
            result.scenarioName = "none";

            return result;
        }
        
        return null;
    }

    /// <summary>
    /// Инициализация эпизода
    /// </summary>
    /// <param name="result"></param>
    private static void InitEpisodId(LevelInfo result)
    {
        // Entry i holds the last level of episode i, and the first entry whose end is at least the
        // id wins. With ends [0, 20, 40], level 25 gets episode 2. An id past the last end leaves
        // episodeId unchanged.
        for (int i = 1; i < Map.Instance.episodeEndLevels.Count; i++)
        {
            if(result.id <= Map.Instance.episodeEndLevels[i])
            {
                result.episodeId = i;
                break;
            }
        }
    }

    /// <summary>
    /// Инициализация целей
    /// </summary>
    private static void InitTargets(LevelInfo result, LevelTargets novaTargets)
    {
        for (int i = 0; i < novaTargets.Targets.Count; i++)
        {
            // Only the id and the count are copied. The current count and the completion flag keep
            // their defaults.
            result.targetItems.Add(new TargetItem() { novaType = novaTargets.Targets[i].IdTarget,countTarget= novaTargets.Targets[i].CountTarget });
        }
    }

    /// <summary>
    /// Инициализация дополнительных условий для уровня
    /// </summary>
    private static void InitTask(LevelInfo result)
    {
        // Any goal makes this a collect-items task, otherwise it is a score task. taskId is the
        // enum's numeric value, so this must run after InitTargets.
        result.taskType = result.targetItems.Count > 0 ? TaskManager.Type.COLLECT_ITEMS : TaskManager.Type.REACH_SCORE;
        result.taskId = (uint)result.taskType;
    }


        
}
