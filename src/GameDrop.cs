/*
 * Replays a drop step, in which pieces fall along routes given by DropEventData. Execute sets the
 * drop state, then records which falling pieces count toward goals, then builds one path per
 * piece. It awaits DropPathView, whose end-of-move callback plays the landing and flies goal
 * pieces to their target. The two static fields carry this data from Execute to the callback, and
 * each call to Execute replaces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.field.drop;

public class GameDrop
{
    private static List<FieldObjectPath> path;
    private static List<TargetItem> targets = null;

    public static IEnumerator Execute(DropEventData de, MonoBehaviour startCoroutine)
    {
        Globals.state = GameState.DROP_ITEM;

        // Must run before GetPath, which calls SetNullFiedlObject on the same old cells that this
        // lookup reads objects from.
        targets = GetTargetInClientView(de);
        path = GetPath(de);

        DropPathView pathView = new DropPathView(path);

        // EndMoveHandler is invoked by the path view for each object as it finishes moving; it
        // reads the targets list set above.
        yield return startCoroutine.StartCoroutine(pathView.View(null, EndMoveHandler));
    }

    /// <summary>
    /// Builds one already-completed TargetItem, with a count of 1, for each goal-indexed drop
    /// result whose object is still found in its old cell. Results whose cell or object is missing
    /// are skipped.
    /// </summary>
    private static List<TargetItem> GetTargetInClientView(DropEventData de)
    {
        GameCell cell = null;
        TargetItem target = null;
        FieldObject fieldObject = null;
        List<TargetItem> result = new List<TargetItem>();
        List<ResultDrop> temp = FindTargetsInNova(de);

        for (int i = 0; i < temp.Count; ++i)
        {
            cell = GameCell.GetCell(temp[i].OldPoint.X, temp[i].OldPoint.Y);
            if (cell == null)
            {
                continue;
            }

            fieldObject = cell.GetFieldObject(temp[i].GameObjectPosition.BP.Id);
            if (fieldObject == null)
            {
                continue;
            }

            target = new TargetItem();
            target.complite = true;
            target.currentTarget = 1;
            target.countTarget = 1;
            target.viewObject = new List<GameObject>() { fieldObject.gameObject };

            // GetTargetIndex counts from 1 here: an index of 1 maps to TargetPuzzleDrop[0]. An
            // index outside the table leaves novaType at its default.
            int index = temp[i].GameObjectPosition.GetTargetIndex() - 1;
            if (index >= 0 && index < GameConfig.TargetPuzzleDrop.Length)
            {
                target.novaType = GameConfig.TargetPuzzleDrop[index];
            }

            result.Add(target);
        }

        return result;
    }

    /// <summary>
    /// Keeps results with a target index above 0, skipping null entries and entries already added.
    /// Each entry is cast to ResultDrop, so an entry of another type throws InvalidCastException.
    /// </summary>
    private static List<ResultDrop> FindTargetsInNova(DropEventData de)
    {
        List<ResultDrop> result = new List<ResultDrop>();
        ResultDrop rd = null;
        int tagetIndex = 0;

        for (int i = 0; i < de.Results.Count; ++i)
        {
            rd = (ResultDrop)de.Results[i];
            if (rd != null)
            {
                tagetIndex = rd.GameObjectPosition.GetTargetIndex();
                if (tagetIndex > 0 && !result.Contains(rd))
                {
                    result.Add(rd);                    
                }
            }
        }

        return result;
    }

    /// <summary>
    /// выборка из данных полученных от dataNova маршрута
    /// </summary>
    private static List<FieldObjectPath> GetPath(DropEventData dropEventData)
    {
        if (dropEventData == null)
        {
            return null;
        }

        ResultDrop rd = null;
        FieldObjectPath path = null;
        List<GameCell> route = null;
        GameCell newCell = null;
        GameCell oldCell = null;
        FieldObject fieldObject = null;
        List<FieldObjectPath> result = new List<FieldObjectPath>();

        for (int i = 0; i < dropEventData.Results.Count; ++i)
        {
            rd = (ResultDrop)dropEventData.Results[i];
            if (rd == null)
            {
                continue;
            }

            newCell = GameCell.GetCell(rd.GameObjectPosition.Point.X, rd.GameObjectPosition.Point.Y);
            oldCell = GameCell.GetCell(rd.OldPoint.X, rd.OldPoint.Y);
            if (oldCell == null || newCell == null)
            {
                continue;
            }

            // The object is read before its slot in the old cell is cleared, and the slot is
            // cleared even when no object was found.
            fieldObject = oldCell.GetFieldObject(rd.GameObjectPosition.BP.Id);
            oldCell.SetNullFiedlObject(rd.GameObjectPosition.BP.Id);
            if (fieldObject == null)
            {
                continue;
            }

            // The route is the list of cells for the OneWay points, which DropPathView then
            // follows.
            route = ClientTypeGameField.PointsToGameCells(rd.OneWay);
            path = new FieldObjectPath(fieldObject, 0, route);

            result.Add(path);
        }

        return result;
    }

    /// <summary>
    /// Plays the landing animation when the object asks for it. If the object is one of the
    /// recorded goal objects, it then sends that object to its target.
    /// </summary>
    private static void EndMoveHandler(FieldObject fieldObject)
    {
        if (fieldObject.playLanding)
        {
            fieldObject.LandingPlay();
        }

        TargetItem targetItem = FieldObjectToTarget(fieldObject);
        if (targetItem != null)
        {
            GameTargets.FlyingToTarget(targetItem);
        }
    }

    /// <summary>
    /// Searches linearly through every goal's view objects by GameObject reference and returns the
    /// first match, or null.
    /// </summary>
    private static TargetItem FieldObjectToTarget(FieldObject fieldObject)
    {
        if (fieldObject == null)
        {
            return null;
        }

        for (int i = 0; i < targets.Count; ++i)
        {
            for (int j = 0; j < targets[i].viewObject.Count; ++j)
            {
                if (targets[i].viewObject[j] == fieldObject.gameObject)
                {
                    return targets[i];
                }
            }
        }

        return null;
    }
}
