/*
 * Replays one destruction step on the client from a NovaDestructInfo. Swap-combo effects run
 * first, each awaited in turn. Single effects follow, and any that need it are waited on. Then
 * balls, root elements, substrates, blockers and conversions are removed or updated, in that
 * order. Objects that count toward level goals are gathered first from GameTargets and passed to
 * every removal helper, which leaves them in place so they fly to their goal once all removal
 * passes are done. The score popup, the global state change and the deleted-item count come last,
 * with an extra pause before the drop when any involved ball has dropPause set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;

public class GameDestruction
{
    /// <summary>
    /// Выполняет событие - уничтожение элементов в dataNova
    /// </summary>
    /// <param name="destructionInfo">описывает уничтожение элементов после хода</param>
    /// <param name="coroutineObject">запускает процесс команд анимации через StartCoroutine</param>
    public static IEnumerator Execute(NovaDestructInfo destructionInfo, MonoBehaviour coroutineObject, bool stretch = false)
    {
        // A null info logs an error and ends the coroutine without touching the field, the score
        // or Globals.state.
        if (destructionInfo == null)
        {
            Debug.LogError("DestructionEventData is NULL");
            yield break;
        }

        // The pause decision is made before any effect or removal runs, reading balls at the
        // positions named in the info while they are still on the field.
        bool pause = UsePauseDrop(destructionInfo);
        TargetItem[] targetItem = null;
        PlayEffect playEffect = null;

        // Shared with the callback below: the effect loop sets it false and yields frames until
        // the callback sets it back to true.
        bool endEffect = true;
        Action endEffectCalback =
        () =>
        {
            endEffect = true;
        };

        // When all goals are already met, targetItem stays null and nothing flies to a target at
        // the end.
        if (!GameTargets.IsDone())
        {
            targetItem = GameTargets.GetTargetViewGameObject(destructionInfo.targetsInfo);
        }

        // Each combo coroutine is awaited before the next starts, so combos play strictly one
        // after another and before any single effect.
        for (int i = 0; i < destructionInfo.effectsSwapCombo.Count; ++i)
        {
            yield return coroutineObject.StartCoroutine(GameEffects.PlayEffectSwap(
                destructionInfo.effectsSwapCombo[i],
                destructionInfo));
        }

        for (int i = 0; i < destructionInfo.effects.Count; ++i)
        {
            // Reset on every pass so each effect starts from the no-wait state.
            endEffect = true;

            // Null entries are skipped, and PlayEffect returns false when no ball is found at the
            // initiator position; in both cases there is no wait.
            if (destructionInfo.effects[i] != null &&
                GameEffects.PlayEffect(destructionInfo.effects[i],
                    destructionInfo.effects[i].DestroyObjects, out playEffect, endEffectCalback))
            {
                // waitEnd stays true only when the rainbow-bomb path was taken. A plain ball
                // effect calls back at once and clears waitEnd, so it never waits here.
                if (playEffect.waitEnd)
                {
                    endEffect = false;
                    while (!endEffect)
                    {                       
                        yield return null;
                    }
                }
            }
        }
            
        for (int i = 0; i < destructionInfo.destructAllBall.Count; ++i)
        {
            if (destructionInfo.destructAllBall[i] != null)
            {
                DestructionBall(destructionInfo.destructAllBall[i], targetItem);
                
                // With stretch set, one frame passes after each non-null ball, spreading the
                // removals over several frames.
                if (stretch)
                {
                    yield return null;
                }
            }                               
        }

        for (int i = 0; i < destructionInfo.rootElement.Count; ++i)
        {
            DestructionRootlement(destructionInfo.rootElement[i], targetItem);
        }

        for (int i = 0; i < destructionInfo.substrates.Count; ++i)
        {
            UpdateSubstrate(destructionInfo.substrates[i], targetItem);
        }

        for (int i = 0; i < destructionInfo.blockers.Count; ++i)
        {
            UpdateBlocker(destructionInfo.blockers[i], targetItem);
        }

        for (int i = 0; i < destructionInfo.conversion.Count; ++i)
        {
            DestructionConversion(destructionInfo.conversion[i]);
        }

        // Goal objects are sent off only after every removal pass, so none of them is blown in
        // place first.
        if (targetItem != null && targetItem.Length > 0)
        {
            GameTargets.FlyingToTarget(targetItem);
        }

        // The popup shows over the cell of the first destroyed piece.
        GameCell scoreCell = destructionInfo.destructAllBall.Count > 0 ? ClientTypeGameField.GameObjectPositionToCell(destructionInfo.destructAllBall[0]) : null;
        Scores.ShowScore(destructionInfo.score, true, true, scoreCell);

        // The state is set only after every awaited swap and effect has finished.
        Globals.state = GameState.DESTRACTION;
        Globals.field.DeselectFieldObject();
        // The count is every entry of destructAllBall, including null entries and balls held back
        // as goal objects.
        Globals.field.CountDeleteItems(destructionInfo.destructAllBall.Count);

        // The wait comes after the state change, so the field spends the pause in the destruction
        // state before the drop.
        if(pause)
        {
            yield return new WaitForSeconds(GameConfig.PAUSE_BEFORE_DROP);
        }
    }

    /// <summary>
    /// Checks effect initiators (only when UseEffects is set), then both swap initiators (only when
    /// UseSwapCombo is set), then every destroyed ball, and returns true at the first ball found
    /// with dropPause. Positions with no ball are ignored.
    /// </summary>
    private static bool UsePauseDrop(NovaDestructInfo desctructInfo)
    {
        Ball ball = null;
        Ball ball2 = null;

        if (desctructInfo.UseEffects)
        {
            for (int i = 0; i < desctructInfo.effects.Count; ++i)
            {
                if (desctructInfo.effects[i] == null)
                {
                    continue;
                }
                ball = ClientTypeGameField.GameObjectPositionToBall(desctructInfo.effects[i].Initiator);
                if (ball != null && ball.dropPause)
                {
                    return true;
                }
            }
        }

        if (desctructInfo.UseSwapCombo)
        {
            for (int i = 0; i < desctructInfo.effectsSwapCombo.Count; ++i)
            {
                ball = ClientTypeGameField.GameObjectPositionToBall(desctructInfo.effectsSwapCombo[i].Initiator);
                ball2 = ClientTypeGameField.GameObjectPositionToBall(desctructInfo.effectsSwapCombo[i].Initiator2);

                if (ball != null && ball.dropPause)
                {
                    return true;
                }
                if (ball2 != null && ball2.dropPause)
                {
                    return true;
                }
            }
        }

        if (desctructInfo.destructAllBall.Count > 0)
        {
            for (int i = 0; i < desctructInfo.destructAllBall.Count; ++i)
            {
                ball = ClientTypeGameField.GameObjectPositionToBall(desctructInfo.destructAllBall[i]);
                if (ball != null && ball.dropPause)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Blows any ball already in the combo's cell, then generates a new ball in the same cell from
    /// the combo's BP.Id. A null result or an unmatched cell changes nothing.
    /// </summary>
    private static void DestructionConversion(ResultConversion resultConversion)
    {
        if (resultConversion == null)
        {
            return;
        }

        GameCell cell = ClientTypeGameField.GameObjectPositionToCell(resultConversion.Combo);
        if (cell != null)
        {
            if (cell.ball != null)
            {
                cell.ball.Blow();
            }

            cell.GenerateBall(resultConversion.Combo.BP.Id);
        }
    }

    /// <summary>
    /// обработка данных для подстрата. Данные полученны из dataNova
    /// </summary>
    /// <param name="positionLevel">подстрат</param>
    private static void UpdateSubstrate(GameObjectPositionLevel positionLevel, TargetItem[] exceptTarget = null)
    {
        // Acts only when the glass exists, its state differs from the new level and it is not a
        // goal object. For example, state 2 with CurLevel 1 sets state 1 and plays a hit effect,
        // while CurLevel 0 or below blows the glass.
        Glass glass = ClientTypeGameField.GameObjectPositionToGlass(positionLevel);
        int curLevel = positionLevel.CurLevel;
        if (glass != null && glass.state != curLevel && !GameTargets.Contains(glass.gameObject, exceptTarget))
        {
            glass.state = curLevel;
            glass.UpdateState();

            if (curLevel <= 0)
            {
                glass.Blow();
            }
            else
            {
                glass.PlayEffect();
            }
        }
    }

    /// <summary>
    /// обработка данных для блокера. Данные полученны из dataNova
    /// </summary>
    private static void UpdateBlocker(GameObjectPositionLevel positionLevel, TargetItem[] exceptTarget = null)
    {
        // Follows the same rules as substrates: an unchanged level or a goal object is left alone,
        // and a level of 0 or below blows the blocker instead of playing its hit effect.
        Blocker blocker = ClientTypeGameField.GameObjectPositionToBlocker(positionLevel);
        int curLevel = positionLevel.CurLevel;
        if (blocker != null && blocker.state != curLevel && !GameTargets.Contains(blocker.gameObject, exceptTarget))
        {
            blocker.state = curLevel;
            blocker.UpdateState();

            if (curLevel <= 0)
            {
                blocker.Blow();
            }
            else
            {
                blocker.PlayEffect();
            }
        }        
    }

    /// <summary>
    /// Скрывает элемент корнем.
    /// </summary>
    private static bool DestructionRootlement(GameObjectPosition gameObjectPosition, TargetItem[] exceptTarget = null)
    {
        // Returns false only for null input; it returns true even when no root element is found or
        // the element is kept as a goal object.
        if (gameObjectPosition == null)
        {
            return false;
        }

        RootElement root = ClientTypeGameField.GameObjectPositionToRootElement(gameObjectPosition);
        if (root != null && !GameTargets.Contains(root.gameObject, exceptTarget))
        {
            root.Blow();
        }

        return true;
    }

    /// <summary>
    /// обработка данных для шарика уничтожаемого при match 4-5. Данные полученны из dataNova
    /// </summary>
    public static void DestructionBall(GameObjectPosition gameObjectPosition, TargetItem[] exceptTarget = null)
    {
        // Public, so callers elsewhere can remove a single ball. A ball that is a goal object is
        // left for the flight to its target.
        if (gameObjectPosition == null)
        {
            return;
        }

        Ball ball = ClientTypeGameField.GameObjectPositionToBall(gameObjectPosition);
        if (ball != null && !GameTargets.Contains(ball.gameObject, exceptTarget))
        {
            ball.Blow();
        }
    }
}
