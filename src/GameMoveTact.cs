/*
 * Applies an engine move-tact event to the field view. Execute first rebinds each moving root
 * element to the cells at its new points, then starts an animation of those elements. The elements
 * and their new centre positions go into two index-aligned lists. Animation runs them through
 * three phases in order (before move, move, after move), with a 0.4 second pause before the last
 * phase. Each phase ends only once every element has reported back through a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.nova.core.gameEngine.events.field.moving;

public class GameMoveTact
{
    public GameMoveTact()
    {
    }

    /// <summary>
    /// The animation is started but not awaited, so a caller yielding on this coroutine resumes as
    /// soon as the cells are rebound, before anything has visibly moved.
    /// </summary>
    public static IEnumerator Execute(MoveTactEventData moveTactData, MonoBehaviour coroutine)
    {
        if (moveTactData == null || coroutine == null )
        {
            yield break;
        }
        ResultMoveTact rmt = null;
        RootElement currentRoot = null;
        GameCell[] newGameCells = null;
        MoveTacktElement moveTackt = null;
        List<MoveTacktElement> moveElements = new List<MoveTacktElement>();
        List<Vector2> newPositions = new List<Vector2>();

        for (int IIndex = 0; IIndex < moveTactData.Results.Count; IIndex++)
        {
            rmt = (ResultMoveTact)moveTactData.Results[IIndex];

            if (rmt == null)
            {
                continue;
            }

            currentRoot = GetRoot(rmt);

            if (currentRoot == null)
            {
                continue;
            }

            moveTackt = currentRoot as MoveTacktElement;

            if (moveTackt == null)
            {
                continue;
            }

            // Clears the element's links to its old cells; they are replaced below only if a
            // centre position is found for the new cells.
            currentRoot.ClearReferenceCell();
            newGameCells = GetCellsOnNewPosition(rmt);
            Vector2 newRootPosition;

            // The element and its position are added together, so Move can pair them by index.
            if (newGameCells != null && GameCell.GetCenterPosOnGameField(newGameCells, out newRootPosition))
            {
                moveElements.Add(moveTackt);
                newPositions.Add(newRootPosition);
                currentRoot.cells = newGameCells;
                RootElement.SetRootToCell(currentRoot, newGameCells);
            }
        }
        coroutine.StartCoroutine(Animation(moveElements, newPositions, coroutine));
    }

    private static IEnumerator Animation(List<MoveTacktElement> moveElements, List<Vector2> newPositions, MonoBehaviour coroutine)
    {
        yield return coroutine.StartCoroutine(BeforeMove(moveElements));
        yield return coroutine.StartCoroutine(Move(moveElements, newPositions));
        yield return new WaitForSeconds(0.4f);
        yield return coroutine.StartCoroutine(MoveAffter(moveElements));
    }

    /// <summary>
    /// Returns the root element from the first old point whose cell exists and has one; later
    /// points are not checked once one is found.
    /// </summary>
    private static RootElement GetRoot(ResultMoveTact result)
    {
        if (result == null)
        {
            return null;
        }

        GameCell cell = null;

        for (int i = 0; i < result.ObjectsMove.Count; i++)
        {
            cell = GameCell.GetCell(result.ObjectsMove[i].PointOld.X, result.ObjectsMove[i].PointOld.Y);
            if (cell != null && cell.rootElement != null)
            {
                return cell.rootElement;
            }
        }

        return null;
    }

    /// <summary>
    /// Maps each new point to its cell and drops points that have no cell, so for a non-null result
    /// the array can be empty but is never null.
    /// </summary>
    private static GameCell[] GetCellsOnNewPosition(ResultMoveTact result)
    {
        if (result == null)
        {
            return null;
        }

        List<GameCell> cells = new List<GameCell>();
        GameCell cell = null;

        for (int i = 0; i < result.ObjectsMove.Count; i++)
        {
            cell = GameCell.GetCell(result.ObjectsMove[i].Point.X, result.ObjectsMove[i].Point.Y);
            if (cell != null)
            {
                cells.Add(cell);
            }
        }
        return cells.ToArray();
    }

    static IEnumerator BeforeMove(List<MoveTacktElement> moveElements)
    {
        if(moveElements == null)
        {
            yield break;
        }
        // Every element gets the same callback, which decrements a counter captured by the
        // closure; the loop then yields one frame at a time until the counter is no longer
        // positive. With three elements the phase ends on the third callback, and with none it
        // ends at once.
        int completedMoves = moveElements.Count;
        System.Action callBack = delegate()
        {
            --completedMoves;
        };

        for (int i = 0; i < moveElements.Count; i++)
        {
            moveElements[i].BeforeMove();
            moveElements[i].BeforeMoveEnd(callBack);
        }

        while (completedMoves > 0)
        {
            yield return null;
        }   
    }

    static IEnumerator Move(List<MoveTacktElement> moveElements, List<Vector2> newPositions)
    {
        if (moveElements == null || newPositions == null)
        {
            yield break;
        }
        // Uses the same counting scheme as BeforeMove; newPositions[i] is the centre that Execute
        // computed for moveElements[i].
        int completedMoves = moveElements.Count;
        System.Action callBack = delegate()
        {
            --completedMoves;
        };

        for (int i = 0; i < moveElements.Count; i++)
        {
            moveElements[i].Move(newPositions[i]);
            moveElements[i].MoveEnd(callBack);
        }

        while (completedMoves > 0)
        {
            yield return null;
        }

    }

    static IEnumerator MoveAffter(List<MoveTacktElement> moveElements)
    {
        if (moveElements == null)
        {
            yield break;
        }
        int completedMoves = moveElements.Count;
        System.Action callBack = delegate()
        {
            --completedMoves;
        };

        for (int i = 0; i < moveElements.Count; i++)
        {
            moveElements[i].AfterMove();
            moveElements[i].AffterMoveEnd(callBack);
        }

        while (completedMoves > 0)
        {
            yield return null;
        }
    }

}
