/*
 * Plays the view side of a swap reported in a ResultSwap: it finds the two field objects at the
 * swapped points, stores them and their cells as the field's current selection, then either
 * animates a completed swap and raises swap events once all motion stops, or, for a rejected swap
 * between neighbouring cells, moves the two pieces toward each other's cells and back. Execute is
 * a coroutine that needs a MonoBehaviour to run the nested waits on
 * GameWaitAnimation.WaitMoveOrAnimation. SendEvent reads the selection that Execute wrote to
 * Globals.field, so it must run after that step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.nova.core.gameEngine.match.match3Events.events;
using com.nova.core.gameEngine.events.field;
using com.nova.core.utils;

/// <summary>
/// Вызывается при свопе
/// </summary>
public class GameSwap
{

    /// <summary>
    /// Вызывается при свопе
    /// </summary>
    public static IEnumerator Execute(SwapEventData swapData, MonoBehaviour coroutineObject)
    {
        // Null data logs an error and ends the coroutine before any selection is changed.
        if (swapData == null)
        {
            Debug.LogError("SwapEventData is NULL");
            yield break;
        }
        // The first two GameObjectPositions are taken as the two ends of the swap.
        ResultSwap rs = (ResultSwap) swapData.Result;
        GameObjectPosition gop1 = rs.GameObjectPositions[0];
        GameObjectPosition gop2 = rs.GameObjectPositions[1];
        Point point1 = gop1.Point;
        Point point2 = gop2.Point;
        GameCell viewCell1 = GameCell.GetCell(point1.X, point1.Y);
        GameCell viewCell2 = GameCell.GetCell(point2.X, point2.Y);
        FieldObject fieldObject1 = null;
        FieldObject fieldObject2 = null;
        // The first lookup is cross-wise: the cell at point1 is searched for the id that came from
        // point2, and the reverse. Only when both lookups fail does the code fall back to each
        // cell's own id.
        fieldObject1 = viewCell1.GetFieldObject(gop2.BP.Id);
        fieldObject2 = viewCell2.GetFieldObject(gop1.BP.Id);
        if (fieldObject1 == null && fieldObject2 == null)
        {
            fieldObject1 = viewCell1.GetFieldObject(gop1.BP.Id);
            fieldObject2 = viewCell2.GetFieldObject(gop2.BP.Id);
        }
        // The selection is written even when a lookup returned null.
        Globals.field.selectedBall1 = fieldObject1;
        Globals.field.selectedBall2 = fieldObject2;
        if (fieldObject1 != null)
            Globals.field.selectedCell1 = fieldObject1.cell;
        if (fieldObject2 != null)
            Globals.field.selectedCell2 = fieldObject2.cell;

        if (rs.Complete == true)
        {
            SwapComplite(fieldObject1, fieldObject2, viewCell1, viewCell2);
            // SendEvent runs only after every cell reports its objects arrived and no blow
            // animation is playing.
            yield return coroutineObject.StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            SendEvent();
        }
        else
        {
            if (fieldObject1 == null || fieldObject2 == null)
                yield break;
            // The fake swap needs both objects at Manhattan distance exactly 1. For example,
            // positions (3,4) and (4,4) give 1 and animate, while (3,4) and (4,5) give 2 and end
            // silently.
            if ((Mathf.Abs(fieldObject1.position.x - fieldObject2.position.x) + Mathf.Abs(fieldObject1.position.y - fieldObject2.position.y)) != 1)
                yield break;
            Globals.state = GameState.FAKE_SWAP;
            FakeSwap(fieldObject1, fieldObject2, viewCell1, viewCell2);
            yield return coroutineObject.StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            // The arguments are in reverse order here, so fieldObject1 is sent to viewCell1 and
            // fieldObject2 to viewCell2, which brings both back.
            FakeSwap(fieldObject2, fieldObject1, viewCell1, viewCell2);
            yield return coroutineObject.StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
            SelectionBall.remove();
        }

    }

    /// <summary>
    /// Скриптовка удачной анимации свопа
    /// </summary>
    private static void SwapComplite(FieldObject fieldObject1, FieldObject fieldObject2, GameCell viewCell1, GameCell viewCell2)
    {
        // Two identical references, including two nulls, make this a no-op.
        if (fieldObject1 == fieldObject2)
            return;
        GameEvents.OnCellSwapStart(viewCell1, viewCell2);
        GameEvents.OnBallSwapStart(fieldObject1, fieldObject2);
        // Destinations are assigned cross-wise before each cell's SetNullFiedlObject call receives
        // the object leaving it.
        if (fieldObject1 != null)
            fieldObject1.SetDestinationCell(viewCell2);
        if (fieldObject2 != null)
            fieldObject2.SetDestinationCell(viewCell1);
        viewCell1.SetNullFiedlObject(fieldObject1);
        viewCell2.SetNullFiedlObject(fieldObject2);
        SoundCollection.PlaySound("sound_switch");
        // Assigning Globals.state also raises GameEvents.OnStateChange through the property
        // setter.
        Globals.state = GameState.SWAPPING;
    }

    /// <summary>
    /// Скриптовка не удачной анимации свопа
    /// </summary>
    private static void FakeSwap(FieldObject fieldObject1, FieldObject fieldObject2, GameCell viewCell1, GameCell viewCell2)
    {
        // Unlike SwapComplite, only setViewDestinationCell is used, and nothing runs unless both
        // objects exist.
        if (fieldObject1 == null || fieldObject2 == null)
            return;
        fieldObject1.setViewDestinationCell(viewCell2);
        fieldObject2.setViewDestinationCell(viewCell1);
    }

    /// <summary>
    /// Raises one OnFieldObjectSwapped for each stored selection, then the finish event.
    /// </summary>
    private static void SendEvent()
    {
        GameEvents.OnFieldObjectSwapped(Globals.field.selectedBall1);
        GameEvents.OnFieldObjectSwapped(Globals.field.selectedBall2);
        GameEvents.OnFinishBallsSwapAnimation();
    }
}
