/*
 * Moves a FieldObject in field pixels each time UpdateMove is called, either straight to one cell
 * or cell by cell along a FieldObjectPath. Both modes start from zero speed with arrived cleared,
 * then accelerate by a fixed step per call up to GameConfig.BALL_MAX_SPEED. Along a path, each
 * cell's allPretendentMove list holds the paths claiming it. The object waits while another
 * claimant takes precedence, and drops its claim on each cell it passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FieldObjectMoveComponent : MonoBehaviour
{
    private GameCell destinationCell;
    private Vector2 destinationPoint;
    private int currentCell;
    private FieldObjectPath fieldObjectPath;

    private float speed;
    private FieldObject fieldObject;

    private float originalZ;

    private Action<FieldObject> arrivedCallBack;
    private Action<FieldObject> startCallBack;

    /// <summary>
    /// The cell's x and y are compared directly with FieldObject.x and y, so they are taken as
    /// field pixels.
    /// </summary>
    public void SetViewDestinationCell(GameCell newCell, Action<FieldObject> arrivedCallBack = null)
    {
        destinationCell = newCell;
        destinationPoint = new Vector2(newCell.x, newCell.y);
        this.arrivedCallBack = arrivedCallBack;
        PreMove();
    }

    public void SetViewDestinationPathEndWait(FieldObjectPath fieldObjectPath, int startCell, Action<FieldObject> startCallBack = null, Action<FieldObject> arrivedCallBack = null)
    {
        this.fieldObjectPath = fieldObjectPath;
        this.arrivedCallBack = arrivedCallBack;
        this.startCallBack = startCallBack;
        currentCell = startCell;
        fieldObjectPath.currentPositionIndex = startCell;
        PreMove();
    }

    private void PreMove()
    {
        speed = 0;
        fieldObject.arrived = false;
    }

    private void Awake()
    {
        fieldObject = GetComponent<FieldObject>();
    }

    /// <summary>
    /// Unity does not call this itself. When a destination cell and a path are both set, both
    /// advance in the same call.
    /// </summary>
    public void UpdateMove()
    {
        if (destinationCell != null)
        {
            MoveToDestination();
        }
        if (fieldObjectPath != null)
        {
            MoveToDestinationPath();
        }
    }

    private void MoveToDestination()
    {
        if (IsEnd(destinationPoint))
        {
            SetArrived();
            destinationCell = null;
        }
        else
        {
            Move(destinationPoint);
        }
    }

    private void MoveToDestinationPath()
    {
        if (!CanMoveInPath())
            return;

        Vector2 endPos = new Vector2(fieldObjectPath.longPath[currentCell].x, fieldObjectPath.longPath[currentCell].y);

        // After reaching a cell, the path drops its claim there and targets the next cell; leaving
        // index 1 also drops the claim on the first cell. At the last cell the path is cleared
        // before SetArrived, so an arrived callback that starts a new path keeps that new path.
        if (IsEnd(endPos))
        {
            if (currentCell == 1)
                fieldObjectPath.GetBeginPath().allPretendentMove.Remove(fieldObjectPath);

            if (currentCell < fieldObjectPath.longPath.Count - 1)
            {
                fieldObjectPath.longPath[currentCell].allPretendentMove.Remove(fieldObjectPath);
                currentCell++;
                fieldObjectPath.currentPositionIndex = currentCell;
            }
            else
            {
                fieldObject.SetReferences(fieldObjectPath.GetEndPath());
                fieldObjectPath.GetEndPath().allPretendentMove.Remove(fieldObjectPath);
                fieldObjectPath = null;
                currentCell = 0;
                SetArrived();
            }
        }
        else
        {
            Move(endPos);
        }
    }

    private bool IsEnd(Vector2 endPos)
    {
        float cx = fieldObject.x;
        float cy = fieldObject.y;
        float d = Vector2.Distance(new Vector2(cx, cy), new Vector2(endPos.x, endPos.y));
        // Snaps to the target when the gap is below one frame's step. Just after PreMove the speed
        // is 0, so this check fails; the first Move then stays in place and raises speed to
        // BALL_ACCELEARATION.
        if (d < speed * Time.deltaTime)
        {
            fieldObject.SetXandY(endPos);
            return true;            
        }
        return false;
    }

    private void Move(Vector2 endPos)
    {
        float cx = fieldObject.x;
        float cy = fieldObject.y;
        float angle = Mathf.Atan2(endPos.y - cy, endPos.x - cx);
        fieldObject.SetXandY(new Vector2(cx + speed * Mathf.Cos(angle) * Time.deltaTime, cy + speed * Mathf.Sin(angle) * Time.deltaTime));

        // Acceleration is applied per call and is not scaled by frame time.
        speed = Mathf.Clamp(speed + GameConfig.BALL_ACCELEARATION, 0, (float)GameConfig.BALL_MAX_SPEED);

        if (startCallBack != null)
        {
            startCallBack(fieldObject);
            startCallBack = null;
        }
    }

    private void SetArrived()
    {
        fieldObject.arrived = true;
        if (arrivedCallBack != null)
        {
            arrivedCallBack(fieldObject);
            arrivedCallBack = null;
        }
    }

    /// <summary>
    /// Returns false if another path claiming the current cell, with a non-null object, ends at a
    /// larger y than this path. It also returns false at the same end y when Filler.SourchType is
    /// true for that object's novaId in GameConfig.puzzleDropArr and false for this one's. With
    /// claimants ending at y 5 and 3, the one ending at 3 waits.
    /// </summary>
    private bool CanMoveInPath()
    {
        GameCell cell = fieldObjectPath.longPath[currentCell];
        List<FieldObjectPath> allPretendentMove = cell.allPretendentMove;
        
        for (int i = 0; i < allPretendentMove.Count; i++)
        {
            if (allPretendentMove[i] == fieldObjectPath)
                continue;

            if (allPretendentMove[i].fieldObject != null && allPretendentMove[i].GetEndPath().position.y > fieldObjectPath.GetEndPath().position.y)
                return false;

            if (allPretendentMove[i].fieldObject != null && allPretendentMove[i].GetEndPath().position.y == fieldObjectPath.GetEndPath().position.y)
            {
                int currentIndex = 0;
                if (Filler.SourchType(allPretendentMove[i].fieldObject.novaId, GameConfig.puzzleDropArr, out currentIndex) && !Filler.SourchType(fieldObjectPath.fieldObject.novaId, GameConfig.puzzleDropArr, out currentIndex))
                    return false;
            }
        }

        return true;
    }
}
