/*
 * Starts the visual effects of pieces whose destruction triggers an effect. A rainbow ball that is
 * a BallBomb, with at least one destroyed point, plays over those points and receives the
 * callback. Any other ball plays its plain effect and calls back at once. The returned PlayEffect
 * tells the caller through waitEnd whether to wait for that callback. PlayEffectSwap plays both
 * effects of a swapped pair and yields frames until both are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using UnityEngine;
using com.nova.core.gameEngine.events.field.destruction;

public class GameEffects
{
    /// <summary>
    /// Returns false, with a null playEffect, when no ball sits at the initiator position;
    /// otherwise it returns true. waitEnd is true only on the rainbow-bomb path.
    /// </summary>
    public static bool PlayEffect(ResultDestructionEffect effect, List<GameObjectPosition> destroyObjects, out PlayEffect playEffect, Action callBack = null)
    {
        playEffect = null;
        Ball ball = ClientTypeGameField.GameObjectPositionToBall(effect.Initiator);

        if (ball == null)
        {
            return false;
        }

        playEffect = new PlayEffect(ball, true);

        if (!GameEffects.RainbowEffect(ball, destroyObjects, callBack))
        {
            GameEffects.BallEffect(ball, callBack);
            playEffect.waitEnd = false;
        }

        return true;
    }

    private static bool PlayEffect(Ball ball, float x, float y, List<GameObjectPosition> destroyObjects, out PlayEffect playEffect, Action callBack = null)
    {
        playEffect = null;

        if (ball == null)
        {
            return false;
        }

        playEffect = new PlayEffect(ball, true);

        if (!GameEffects.RainbowEffect(ball, destroyObjects, callBack))
        {
            GameEffects.BallEffect(ball, callBack);
            playEffect.waitEnd = false;
        }

        return true;
    }

    public static IEnumerator PlayEffectSwap(ResultDestructionComboSwap effect, NovaDestructInfo info)
    {
        // Set to 2 before either effect starts, because a plain ball effect calls back at once.
        // The loop below ends once each effect has called back or failed to start.
        int countWait = 0;
        PlayEffect playEffect = null;
        Action callBack =
        () =>
        {
            countWait--;
        };

        // With no cell at the effect point, neither effect is played.
        GameCell gameCell = GameCell.GetCell(effect.PointEffect.X, effect.PointEffect.Y);
        if (gameCell == null)
        {
            yield break;
        }

        Ball ballInitiator1 = ClientTypeGameField.GameObjectPositionToBall(effect.Initiator);
        Ball ballInitiator2 = ClientTypeGameField.GameObjectPositionToBall(effect.Initiator2);

        // When both initiators are line-4 pieces, the first is set to non-horizontal and the
        // second to horizontal, so each runs in a different direction.
        if (com.nova.core.gameEngine.match.swap.swapCombo.ComboType.IsLine4(effect.Initiator.GameObject.BaseProperties.Name) &&
            com.nova.core.gameEngine.match.swap.swapCombo.ComboType.IsLine4(effect.Initiator2.GameObject.BaseProperties.Name))
        {
            ballInitiator1.horizontal = false;
            ballInitiator2.horizontal = true;
        }

        bool mustChange = false;

        // A line-4 piece paired with a piece named "w": the balls are swapped if needed so that
        // ballInitiator1 is always the line-4 ball.
        if (com.nova.core.gameEngine.match.swap.swapCombo.ComboType.IsLine4(effect.Initiator.GameObject.BaseProperties.Name) &&
            "w" == effect.Initiator2.GameObject.BaseProperties.Name)
        {
            mustChange = true;
        }
        else if (com.nova.core.gameEngine.match.swap.swapCombo.ComboType.IsLine4(effect.Initiator2.GameObject.BaseProperties.Name) &&
            "w" == effect.Initiator.GameObject.BaseProperties.Name)
        {
            Ball ballTemp = ballInitiator1;
            ballInitiator1 = ballInitiator2;
            ballInitiator2 = ballTemp;
            mustChange = true;
        }

        if (mustChange)
        {
            ballInitiator1.horizontal = false;
            ballInitiator1.isBigHorizontal = true;
        }

        countWait = 2;
        // A failed start never calls back, so the count is lowered here instead.
        if (!GameEffects.PlayEffect(ballInitiator1, gameCell.x, gameCell.y, effect.DestroyObjects, out playEffect, callBack))
        {
            countWait--;
        }

        // In the "w" case the line-4 ball plays twice, first non-horizontal and then horizontal,
        // both with isBigHorizontal set; the "w" ball's own effect is not played.
        if (mustChange)
        {
            ballInitiator2 = ballInitiator1;
            ballInitiator2.horizontal = true;
            ballInitiator2.isBigHorizontal = true;
        }

       if (!GameEffects.PlayEffect(ballInitiator2, gameCell.x, gameCell.y, effect.DestroyObjects, out playEffect, callBack))
       {
           countWait--;
       }

		// Yields one frame at a time until both effects have called back or failed to start.
		while (countWait != 0)
        {
            yield return null;
        }
    }

    /// <summary>
    /// True only when the ball at the position's point is of rainbow type; a null position or an
    /// empty point gives false.
    /// </summary>
    private static bool IsRainbowComboSwap(GameObjectPosition gop)
    {
        if (gop == null)
        {
            return false;
        }

        Ball ball = GameCell.GetBall(gop.Point.X, gop.Point.Y);
        if (ball != null && ball.type == Ball.Type.RAINBOW)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// False sends the caller to the plain ball effect: the ball is not a rainbow BallBomb, or
    /// there are no destroyed points.
    /// </summary>
    private static bool RainbowEffect(Ball ball, List<GameObjectPosition> destroyObjects, Action callBack = null)
    {
        if (ball == null || ball.type != Ball.Type.RAINBOW)
        {
            return false;
        }

        BallBomb bomb = ball as BallBomb;
        if (bomb == null)
        {
            return false;
        }

        Vector2[] destr = ClientTypeGameField.GetGameObjectPointsIndex(destroyObjects);

        if (destr != null && destr.Length > 0)
        {
            bomb.PlayEffect(destr, callBack);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The callback runs synchronously, right after the effect starts.
    /// </summary>
    private static bool BallEffect(Ball ball, Action callBack = null)
    {
        if (ball == null)
        {
            return false;
        }

        ball.PlayEffect();

        if (callBack != null)
        {
            callBack();
        }

        return true;
    }

    /// <summary>
    /// Collects each effect's initiator in list order; a null item throws NullReferenceException.
    /// </summary>
    public static List<GameObjectPosition> GetInitiators(List<ResultDestructionEffect> items)
    {
        List<GameObjectPosition> result = new List<GameObjectPosition>();

        for (int i = 0; i < items.Count; ++i)
        {
            result.Add(items[i].Initiator);
        }

        return result;
    }
}

/// <summary>
/// Holds the initiator of a started effect and whether the caller must wait for its callback. The
/// one-argument constructor leaves waitEnd false.
/// </summary>
public class PlayEffect
{
    public PlayEffect(FieldObject initiator)
    {
        this.initiator = initiator;
    }

    public PlayEffect(FieldObject initiator, bool waitEnd) : this(initiator)
    {
        this.waitEnd = waitEnd;
    }

    public bool waitEnd
    {
        get; set;
    }

    public FieldObject initiator
    {
        get; set;
    }
}
