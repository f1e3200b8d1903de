/*
 * Turns the engine's list of destroyed items into view data for level targets. For each target
 * that is not yet complete, it gathers the GameObjects that should represent the collected pieces,
 * then wraps each list with that target's counters in a TargetItem. Callers can then use these
 * records with the other methods. Contains tests whether a view object belongs to a target,
 * FlyingToTarget starts each object's TargetAnimation, UpdateInGameUI raises the update event, and
 * DestroyObjects removes the objects. Completion checks read TaskManager.currentTask, but only
 * when it is a TaskCollectItems.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.gameEngine.gameObjects.properties;
using UnityEngine;

/// <summary>
/// Вызывается при обработке целей и их разрушении.
/// </summary>
public class GameTargets
{
    /// <summary>
    /// Обработка и возврат массива целей
    /// </summary>
    public static TargetItem[] GetTargetViewGameObject(NovaTargetsInfo info)
    {
        // With no level targets the result is null, not an empty array.
        if (info.levelTargets == null)
            return null;
        // Keys are each target's position i in the Targets list, not the target's Index value.
        Dictionary<int, List<GameObject>> viewObjectList = new Dictionary<int, List<GameObject>>();
        GameCell gameCell = null;
        List<GameObject> listViewGO = null;
        GameObject viewGO = null;
        for (int i = 0; i < info.levelTargets.Targets.Count; i++)
        {
            // Если цель достигнута не расматриваем её
            if (TargetIndexIsDone(i) == true)
                continue;
            // A destroyed item belongs to target i when its GetTargetIndex() equals that target's
            // Index. For example, the target at position 0 with Index 5 gathers every destroyed
            // item reporting 5.
            for (int j = 0; j < info.destructItems.Count; j++)
            {
                if (info.levelTargets.Targets[i].Index == info.destructItems[j].GetTargetIndex())
                {
                    gameCell = GameCell.GetCell(info.destructItems[j].Point.X, info.destructItems[j].Point.Y);

                    // The list for key i is created on the first match where the cell still holds
                    // an object with the destroyed item's id, and it is reused on later matches.
                    if (UseFieldObject(gameCell, info.destructItems[j]))
                    {
                        if (viewObjectList.ContainsKey(i) == false)
                        {
                            listViewGO = new List<GameObject>();
                            viewObjectList.Add(i, listViewGO);
                        }
                        else
                        {
                            listViewGO = viewObjectList[i];
                        }
                    }

                    viewGO = GetTargetViewGameObject(info.destructItems[j]);
                    // The same GameObject is never added twice to one target's list, since
                    // references are compared.
                    if (viewGO != null && listViewGO.Contains(viewGO) == false)
                    {
                        listViewGO.Add(viewGO);
                    }
                }
            }

        }
        if(viewObjectList.Count > 0)
        {
            // The keys are copied to an array, so the order of the result follows the dictionary's
            // enumeration order. Each entry pairs a list with Targets[key].
            int[] listTargetKeys = new int[viewObjectList.Keys.Count];
            viewObjectList.Keys.CopyTo(listTargetKeys, 0);
            TargetItem[] array = new TargetItem[listTargetKeys.Length];
            for (int i=0; i< array.Length; i++)
            {
                array[i] = GetTargetItem(viewObjectList[listTargetKeys[i]], info.levelTargets.Targets[listTargetKeys[i]]);
            }
            return array;
        }
        return null;
    }

    /// <summary>
    /// Checks ball, glass, rootElement and blocker in that order for a novaId equal to the
    /// destroyed item's BP.Id. A null item or cell gives false.
    /// </summary>
    private static bool UseFieldObject(GameCell gameCell, GameObjectPosition goDestruction)
    {
        if (goDestruction == null || gameCell == null)
            return false;

        string targetId = goDestruction.BP.Id;

        if (gameCell.ball != null && gameCell.ball.novaId == targetId)
        {
            return true;
        }

        if (gameCell.glass != null && gameCell.glass.novaId == targetId)
        {
            return true;
        }

        if (gameCell.rootElement != null && gameCell.rootElement.novaId == targetId)
        {
            return true;
        }

        if (gameCell.blocker != null && gameCell.blocker.novaId == targetId)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Возвращает вид цели.
    /// </summary>
    private static GameObject GetTargetViewGameObject(GameObjectPosition goPosition)
    {
        if (goPosition == null)
            return null;
        // goLevel is null unless the position is a GameObjectPositionLevel. Only the glass and
        // blocker branches need it, so those branches are skipped when it is null.
        GameObjectPositionLevel goLevel = goPosition as GameObjectPositionLevel;

        GameCell gameCell = GameCell.GetCell(goPosition.Point.X, goPosition.Point.Y);
        if (gameCell == null)
            return null;
        if (gameCell.ball != null && gameCell.ball.novaId == goPosition.BP.Id)
        {

            GameObject viewGO = null;
            // When GOPProxy reports a marker id, the ball's marker is detached (the ball's
            // reference is cleared and the marker is unparented) and returned instead of the ball.
            // If the ball has no marker, the result is null.
            string id = GOPProxy.GetIdWithMarker(goPosition.GameObject);
            if (id != null)
            {
                GameObject marker = gameCell.ball.marker != null ? gameCell.ball.marker.gameObject : null;
                if (marker != null)
                {
                    gameCell.ball.marker = null;
                    marker.transform.parent = null;
                    viewGO = marker;
                }
            }
            else
            {
                viewGO = gameCell.ball.gameObject;
            }
            return viewGO;
        }
        
        else if (gameCell.rootElement != null && gameCell.rootElement.novaId == goPosition.BP.Id)
        {
            return gameCell.rootElement.gameObject;
        }


        if (goLevel == null)
            return null;

        // Glass is only chosen when its state differs from the position's CurLevel.
        if (gameCell.glass != null && gameCell.glass.novaId == goPosition.BP.Id && gameCell.glass.state != goLevel.CurLevel)
        {
            Glass glassView = gameCell.glass;
            // Above state 1, a copy with the same state is instantiated, initialized and placed
            // under the original's parent. The copy is returned, so the cell keeps its own glass
            // object. At state 1 or below, the original is returned.
            if (glassView.state > 1)
            {
                Glass glassCopy = UnityEngine.Object.Instantiate(gameCell.glass, gameCell.glass.transform.position, Quaternion.identity) as Glass;
                if (glassCopy != null)
                {
                    glassCopy.state = gameCell.glass.state;
                    glassCopy.Initialize();
                    glassCopy.transform.SetParent(glassView.transform.parent, false);
                    glassView = glassCopy;
                }
            }
            return glassView.gameObject;
        }

        // Same rule as the glass branch, applied to the cell's blocker.
        if (gameCell.blocker != null && gameCell.blocker.novaId == goPosition.BP.Id && gameCell.blocker.state != goLevel.CurLevel)
        {
            Blocker blockerView = gameCell.blocker;
            if (blockerView.state > 1)
            {
                Blocker blockerCopy = UnityEngine.Object.Instantiate(blockerView, gameCell.blocker.transform.position, Quaternion.identity) as Blocker;
                if (blockerCopy != null)
                {
                    blockerCopy.state = gameCell.blocker.state;
                    blockerCopy.Initialize();
                    blockerCopy.transform.SetParent(blockerView.transform.parent, false);
                    blockerView = blockerCopy;
                }
            }
            if (blockerView != null)
            {
                return blockerView.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Возврощает инстанс представления
    /// </summary>
    private static TargetItem GetTargetItem(List<GameObject> viewObject, Target novaTarget)
    {

        // Copies the engine target's counters, type id and completion flag, and attaches the
        // gathered view list.
        TargetItem targetItem = new TargetItem();
        targetItem.countTarget = novaTarget.CountTarget;
        targetItem.currentTarget = novaTarget.CurrentTarget;
        targetItem.novaType = novaTarget.IdTarget;
        targetItem.complite = novaTarget.Complete;
        targetItem.viewObject = viewObject;

        return targetItem;

    }
    

    /// <summary>
    /// Определяет является ли переданный вид - целью.
    /// </summary>
    public static bool Contains(GameObject gameObjectView, TargetItem[] targets)
    {
        // A linear search over every target's view list, using Unity's object equality.
        if (gameObjectView == null || targets == null)
            return false;
        for (int i = 0; i < targets.Length; i++)
        {
            for(int a=0; a < targets[i].viewObject.Count; a++)
            {
                if(targets[i].viewObject[a] == gameObjectView)
                {
                    return true;
                }
            }
        }
        return false;

    }

    /// <summary>
    /// Точечное удаление их представления GameObject
    /// </summary>
    public static void DestroyObjects(TargetItem[] items)
    {
        // Null entries are skipped. GameObject.Destroy defers the actual destruction until the end
        // of the current frame.
        if (items == null)
            return;
        for (int i = 0; i < items.Length; i++)
        {
            for (int j = 0; j < items[i].viewObject.Count; j++)
            {
                if (items[i].viewObject[j] != null)
                    GameObject.Destroy(items[i].viewObject[j]);
            }
                
        }
    }
    
    /// <summary>
    /// Проверка цели. Победил ли игрок.
    /// </summary>
    public static bool IsDone()
    {
        // Returns the task's isDone only when the current task is a TaskCollectItems. Any other
        // task, or no task, gives false.
        if (TaskManager.currentTask != null)
        {
            TaskCollectItems taskTargets = TaskManager.currentTask as TaskCollectItems;
            if (taskTargets != null)
            {
                return TaskManager.currentTask.isDone;
            }
        }

        return false;
    }

    public static bool TargetIndexIsDone(int index)
    {
        // An index inside targetItem returns that item's complite flag. An index outside it, on a
        // collect task, falls back to the whole task's isDone. For example, index 3 with 2 items
        // returns isDone.
        if (TaskManager.currentTask != null)
        {
            TaskCollectItems taskTargets = TaskManager.currentTask as TaskCollectItems;
            if (taskTargets != null && index >= 0 && index < taskTargets.targetItem.Count)
            {
                return taskTargets.targetItem[index].complite;
            }
            if (TaskManager.currentTask is TaskCollectItems)
                return TaskManager.currentTask.isDone;
        }

        return false;
    }


    /// <summary>
    /// Проверка на дроп пазлов
    /// </summary>
    /// <returns></returns>
    public static bool IsPuzzleDrop()
    {
        // Returns true at the first level target whose novaType Filler.SourchType matches against
        // GameConfig.TargetPuzzleDrop. The out value is not read.
        LevelInfo level = GameLevel.current;
        int puzzleDropNumber = 0;
        for (int i =0; i < level.targetItems.Count; i++)
        {
            if(Filler.SourchType(level.targetItems[i].novaType,GameConfig.TargetPuzzleDrop, out puzzleDropNumber))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Скрывает интерфейс дропа пазлов
    /// </summary>
    private static void HideDuzzleDropPanel(GameObject puzzleDrop)
    {
        if (puzzleDrop == null)
            return;
        puzzleDrop.SetActive(false);
    }

    /// <summary>
    /// Скрытие UI целей
    /// </summary>
    private static void HideTargetPanelUI(GameObject[] targetsGO)
    {
        // Deactivates every GameObject in the array; a null array is ignored.
        if (targetsGO == null)
            return;
        for (int i = 0; i < targetsGO.Length; i++)
        {
            targetsGO[i].SetActive(false);
        }
    }


    /// <summary>
    /// Обновление всех интерфейсов целей
    /// </summary>
    public static void UpdateInGameUI(TargetItem[] targets)
    {
        if (targets == null)
            return;
        for (int i = 0; i < targets.Length; i++)
        {
            // One OnIngradientsUpdated event is raised per target, in array order.
            GameEvents.OnIngradientsUpdated(targets[i]);
        }

    }

    /// <summary>
    /// Обновление выбранного интрефейса цели.
    /// </summary>
    public static void UpdateInGameUI(TargetItem target)
    {
        if (target == null)
            return;
        GameEvents.OnIngradientsUpdated(target);
    }

    /// <summary>
    /// Полёт всех целей в интерфейс
    /// </summary>
    public static void FlyingToTarget(TargetItem[] targets)
    {
        // Delegates to the single-target overload for each item in order.
        for (int i = 0; i < targets.Length; i++)
        {
            FlyingToTarget(targets[i]);
        }
    }

    /// <summary>
    /// Полёт выбранной цели в интерфейс
    /// </summary>
    public static void FlyingToTarget(TargetItem target)
    {
        TargetAnimation targetAnimation = null;
        for (int i = 0; i < target.viewObject.Count; i++)
        {
            if (target.viewObject[i] != null)
            {
                targetAnimation = target.viewObject[i].GetComponent<TargetAnimation>();
                // Objects without a TargetAnimation, or already flying, are skipped, so repeated
                // calls do not restart a flight.
                if (targetAnimation != null && targetAnimation.IsPlayAnimationToTarget == false)
                {
                    targetAnimation.FlyingToTarget(target);
                }
            }
                
        }
    }

}
