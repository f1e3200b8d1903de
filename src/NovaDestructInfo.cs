/*
 * Holds the data of one destruction event after conversion from the engine's event: score,
 * triggered effects, conversions, blockers, substrates, root elements, targets and related lists.
 * GetDestructionInfoForPoint narrows this to one board cell. It looks up each list by the cell's
 * coordinates and passes each hit to NovaDestructionConvecter, which fills a fresh instance.
 * NovaPatternInfo wraps a destruction pattern with its effects, and NovaTargetsInfo pairs level
 * targets with destroyed items.
 */
using UnityEngine;
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.events;
using com.nova.core.utils;
public class NovaDestructInfo : EventData
{
    public int score;

    public List<ResultDestructionEffect> effects;
    public List<ResultDestructionComboSwap> effectsSwapCombo;
    public List<NovaPatternInfo> patterns;
    public List<ResultConversion> conversion;
    public List<GameObjectPositionLevel> substrates;
    public List<GameObjectPositionLevel> blockers;
    public List<GameObjectPosition> rootElement;
    public List<GameObjectPosition> destructAllBall;
    public List<GameObjectPosition> stashObjects;
    public NovaTargetsInfo targetsInfo;

    public bool UseEffects  {  get { return effects.Count > 0; } }
    public bool UseSwapCombo { get { return effectsSwapCombo.Count > 0; } }

    public DestructEventData destructEventData;

	/// <summary>
	/// Every list starts empty rather than null, so UseEffects, UseSwapCombo and code that adds to
	/// the lists work on a fresh instance.
	/// </summary>
	public NovaDestructInfo()
	{
        effects = new List<ResultDestructionEffect>();
        effectsSwapCombo = new List<ResultDestructionComboSwap>();
        patterns = new List<NovaPatternInfo>();
        conversion = new List<ResultConversion>();
        substrates = new List<GameObjectPositionLevel>();
        blockers = new List<GameObjectPositionLevel>();
        rootElement = new List<GameObjectPosition>();
        destructAllBall = new List<GameObjectPosition>();
        stashObjects = new List<GameObjectPosition>();
        targetsInfo = new NovaTargetsInfo();
	}

    /// <summary>
    /// Возвращает информацию о том, что происходит с фигурой <paramref name="point"/>
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public NovaDestructInfo GetDestructionInfoForPoint(Point point)
    {
        // Builds a new instance instead of editing this one, so the full event stays intact; in
        // each list only the first entry at the point counts.
        NovaDestructInfo _data = new NovaDestructInfo();
        // Effects are matched by the cell of their initiator, and conversions below by the cell of
        // their combo.
        ResultDestructionEffect _effect = this.FindEffect(this.effects, point);

        if (_effect != null)
        {
            _data.effects.Add(_effect);

            NovaDestructionConvecter.AddEffetDestroyBallObject(_effect, _data);
        }

        ResultConversion _conversion = this.FindConversion(this.conversion, point);

        if (_conversion != null)
        {
            _data.conversion.Add(_conversion);
        }

        GameObjectPositionLevel _blocker = this.FindGOLevel(this.blockers, point);

        if (_blocker != null)
        {
            // Blockers and substrates go through the same converter call; a cell with both gets
            // both added.
            NovaDestructionConvecter.AddSubstarteOrBlocker(_blocker, _data);
        }


        GameObjectPositionLevel _substart = this.FindGOLevel(this.substrates, point);

        if (_substart != null)
        {
            NovaDestructionConvecter.AddSubstarteOrBlocker(_substart, _data);
        }

        GameObjectPosition _root = this.FindGO(this.rootElement, point);

        if (_root != null)
        {
            NovaDestructionConvecter.AddRootElement(_root, _data);
        }

        GameObjectPosition _destrAllBall = this.FindGO(this.destructAllBall, point);

        if (_destrAllBall != null && !_data.destructAllBall.Contains(_destrAllBall))
        {
            NovaDestructionConvecter.AddTargetDestruction(_destrAllBall, _data);
            _data.destructAllBall.Add(_destrAllBall);
        }

        // Level targets are carried over as they stand; destroyed items in targetsInfo are not.
        _data.targetsInfo.levelTargets = this.targetsInfo.levelTargets;

        return _data;
    }

    private GameObjectPosition FindGO(List<GameObjectPosition> items, Point point)
    {
        // Returns null for a null list or point; cells match by X and Y values, so a different
        // Point object at the same cell is still found.
        if (items == null || point == null) return null;

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Point.X == point.X && items[i].Point.Y == point.Y)
            {
                return items[i];
            }
        }

        return null;
    }

    private GameObjectPositionLevel FindGOLevel(List<GameObjectPositionLevel> items, Point point)
    {
        if (items == null || point == null) return null;

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].Point.X == point.X && items[i].Point.Y == point.Y)
            {
                return items[i];
            }
        }

        return null;
    }

    private ResultDestructionEffect FindEffect(List<ResultDestructionEffect> items, Point point)
    {
        if (items == null || point == null) return null;

        for (int i = 0; i < items.Count; i++)
        {
            // Effects without an initiator are skipped, since they have no cell to compare.
            if(items[i].Initiator != null && items[i].Initiator.Point.X == point.X && items[i].Initiator.Point.Y == point.Y)
            {
                return items[i];
            }
        }

        return null;
    }

    private ResultConversion FindConversion(List<ResultConversion> items, Point point)
    {
        if (items == null || point == null) return null;

        for (int i = 0; i < items.Count; i++)
        {
            // Conversions without a combo are skipped for the same reason.
            if (items[i].Combo != null && items[i].Combo.Point.X == point.X && items[i].Combo.Point.Y == point.Y)
            {
                return items[i];
            }
        }

        return null;
    }
}

/// <summary>
/// Pairs a destruction pattern with the effects tied to it; only the effect list is created here.
/// </summary>
public class NovaPatternInfo
{
    public ResultDestructionPattern pattern { get; private set; }

    public List<ResultDestructionEffect> effect { get; private set; }

    public List<ResultDestructionComboSwap> effectsSwapCombo { get; private set; }

    public NovaPatternInfo(ResultDestructionPattern pattern)
    {
        this.pattern = pattern;

        effect = new List<ResultDestructionEffect>();
    }
}

/// <summary>
/// Level targets plus the game objects destroyed for them; destructItems starts empty, and
/// levelTargets stays null until it is set.
/// </summary>
public class NovaTargetsInfo
{
    public LevelTargets levelTargets;

    public List<GameObjectDestruction> destructItems;

    public NovaTargetsInfo()
    {
        destructItems = new List<GameObjectDestruction>();
    }
}
