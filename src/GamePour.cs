/*
 * Plays a pour event. For each position in the results, Filler resolves a field object at that
 * point. Each object is placed one CELL_SIZE_Y off the first cell of its drop path with zero
 * alpha, then DropPathView moves it along the path. As its move begins, each object fades in over
 * about 0.2 seconds. At the end of the move it plays its landing if playLanding is set. Execute
 * sets the global state to POUR first and finishes only after the path view and
 * GameWaitAnimation.WaitMoveOrAnimation have both completed.
 */
using System.Collections.Generic;
using System.Collections;
using com.nova.core.gameEngine.events.field.pour;
using com.nova.core.gameEngine;
using UnityEngine;

public class GamePour
{
    public GamePour()
    {

    }

    public static IEnumerator Execute(PourEventData ped, MonoBehaviour coroutine)
    {
        if (ped == null || coroutine == null)
        {
            yield break;
        }

        // Set before any object is resolved, so the state is already POUR while objects are placed
        // and animated.
        Globals.state = GameState.POUR;

        List<FieldObjectPath> paths = null;
        List<FieldObject> fieldObjects = null;

        // Objects are positioned and made transparent before the path view starts moving them.
        GetFielObjectAndPath(ped, out paths, out fieldObjects);
        FieldObjectPreMoveSettings(paths);

        DropPathView pathView = new DropPathView(paths, 0);
        yield return coroutine.StartCoroutine(pathView.View(BeginMoveHandler, EndtMoveHandler));

        // ждем завершения анимации выпадения и приземления бонусов
        yield return coroutine.StartCoroutine(GameWaitAnimation.WaitMoveOrAnimation());
    }

    #region GetFieldObjectAndPath

    /// <summary>
    /// Получаем пути и игровые объекты для движения.
    /// </summary>
    /// <param name="ped">Pour object with ResultPour.GameObjectPositions</param>
    /// <param name="paths">Path out param</param>
    /// <param name="fieldObjects">FieldObject out param</param>
    static void GetFielObjectAndPath(PourEventData ped, out List<FieldObjectPath> paths, out List<FieldObject> fieldObjects)
    {
        paths = new List<FieldObjectPath>();
        fieldObjects = new List<FieldObject>();
        ResultPour rp = null;
        FieldObject fo = null;
        FieldObjectPath path = null;

        for (int Index = 0; Index < ped.Results.Count; Index++)
        {
            rp = (ResultPour)ped.Results[Index];

            if (rp == null)
                continue;

            for (int i = 0; i < rp.GameObjectPositions.Count; i++)
            {
                // A null object is also rejected by GetPath, so paths and fieldObjects always grow
                // together and stay the same length.
                fo = Filler.GetFieldObject(rp.GameObjectPositions[i].GameObject, rp.GameObjectPositions[i].Point.X, rp.GameObjectPositions[i].Point.Y);
                if (fo != null)
                {
                    fieldObjects.Add(fo);
                }
                path = GetPath(rp, fo);
                if (path != null)
                {
                    paths.Add(path);
                }
            }
        }
    }

    /// <summary>
    /// Получить путь игрового объекта.
    /// </summary>
    /// <param name="rp">ResultPour object</param>
    /// <param name="fieldObject">Game object</param>
    /// <returns>Path</returns>
    static FieldObjectPath GetPath(ResultPour rp, FieldObject fieldObject)
    {
        if (rp == null || fieldObject == null)
        {
            return null;
        }

        // Every object of one result gets a path built from that result's single PourWay.FullWay,
        // so all of them follow the same cells.
        List<GameCell> path = ClientTypeGameField.PointsToGameCells(rp.PourWay.FullWay);
        return new FieldObjectPath(fieldObject, 0, path);
    }

    /// <summary>
    /// Получаем игровой объект для мува со старой клетки на новую.
    /// </summary>
    /// <param name="rp">ResultPour object</param>
    /// <returns>FieldObject</returns>
    static FieldObject GetFieldObject(ResultPour rp)
    {
        if (rp == null)
        {
            return null;
        }
        // Scans the positions in order and returns the first one that Filler resolves to an
        // object, or null when none does.
        FieldObject fo = null;
        for (int i = 0; i < rp.GameObjectPositions.Count; i++)
        {
            fo = Filler.GetFieldObject(rp.GameObjectPositions[i].GameObject, rp.GameObjectPositions[i].Point.X, rp.GameObjectPositions[i].Point.Y);
            if (fo != null)
            {
                return fo;
            }
        }
        return null;
    }

    #endregion

    #region FieldObjectPreMove

    /// <summary>
    /// Настроить объведение игрового объекта перед анимацией.
    /// </summary>
    /// <param name="paths">Path</param>
    static void FieldObjectPreMoveSettings(List<FieldObjectPath> paths)
    {
        if (paths == null)
        {
            return;
        }
        GameCell fromCell = null;
        for (int i = 0; i < paths.Count; i++)
        {
            // Each object starts at the first cell of its path shifted by one CELL_SIZE_Y on y,
            // fully transparent; BeginMoveHandler fades it in once its move starts.
            fromCell = paths[i].GetBeginPath();
            paths[i].fieldObject.x = fromCell.x;
            paths[i].fieldObject.y = fromCell.y - GameConfig.CELL_SIZE_Y;
            paths[i].fieldObject.Alpha = 0;
        }
    }

    #endregion

    #region EventHandler

    static void BeginMoveHandler(FieldObject fieldObject)
    {
        if (fieldObject == null)
        {
            return;
        }
        // The fade runs as a coroutine on the object itself, so Unity stops it if that object is
        // deactivated or destroyed.
        fieldObject.StartCoroutine(AlphaAnimation(fieldObject));
    }

    static void EndtMoveHandler(FieldObject fieldObject)
    {
        if (fieldObject == null || fieldObject.playLanding == false)
        {
            return;
        }
        fieldObject.LandingPlay();
    }

    static IEnumerator AlphaAnimation(FieldObject fieldObject)
    {
        float timeAmt = 0f;

        while (timeAmt < 1f)
        {
            // Dividing by 0.2 makes alpha reach 1 after about 0.2 seconds; at 60 frames per second
            // each frame adds about 0.083, so it takes about 12 frames. The last step can
            // overshoot, for example to 1.05, so alpha is set to exactly 1 after the loop.
            timeAmt += Time.deltaTime / 0.2f;
            fieldObject.Alpha = timeAmt;
            yield return null;
        }

        fieldObject.Alpha = 1;
    }

    #endregion
}
