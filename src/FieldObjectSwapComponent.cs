/*
 * Turns pointer input on a field object into ball swaps, either by dragging toward a neighbouring
 * cell or by tapping two objects in turn. The pointer handlers only set isMouseDown, and CheckDrag
 * must be polled from elsewhere while that flag is true. CheckDrag reads the object's grid
 * position from the FieldObject on the same GameObject, which Start caches. Both paths share the
 * static SelectionBall.selectedBall and end in Globals.field.SwapBalls.
 */
using UnityEngine;

public class FieldObjectSwapComponent : MonoBehaviour
{

    Transform mainTransform;
    public bool isMouseDown;
    protected Camera camera;
    FieldObject fieldObject;
    void Start()
    {
        camera = Camera.main;
        mainTransform = transform;
        fieldObject = GetComponent<FieldObject>();
    }

    /// <summary>
    /// Always returns false, so the swap is its only effect. If the ray misses or the drag is
    /// shorter than CELL_SIZE_Y / 200, the coordinates stay at -1, GetCell returns null and nothing
    /// is swapped.
    /// </summary>
    public bool CheckDrag()
    {
        Vector2 fieldPosition = fieldObject.position;
        if (isMouseDown)
        {
            if (Globals.inputBlocked) return false;
            int fieldX = -1;
            int fieldY = -1;
            Vector3 direction;
            Vector3 worldPosition = camera.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(worldPosition, -Vector2.up);
            if (hit)
            {
                // The hit point is moved into this object's local space, rotated by localRotation
                // and flattened to z = 0, which gives the drag offset from the object's pivot.
                direction = mainTransform.InverseTransformPoint(hit.point);
                direction = mainTransform.localRotation * direction;
                direction = new Vector3(direction.x, direction.y, 0);
                // While a tap selection is pending, a long enough drag only cancels that
                // selection, and no swap happens in this call.
                if (SelectionBall.selectedBall != null && direction.magnitude > GameConfig.CELL_SIZE_Y / 200f)
                {
                    SelectionBall.remove();
                    SelectionBall.selectedBall = null;
                }
                else if (direction.magnitude > GameConfig.CELL_SIZE_Y / 200f)
                {
                    string swapDirection;
                    // The larger axis wins, and y grows downward on the grid, so a negative y
                    // offset picks row y + 1. For example, offset (0.1, -0.4) from a ball at (3,
                    // 5) targets cell (3, 6).
                    if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                    {
                        if (direction.x > 0)
                        {
                            swapDirection = "right";
                            fieldY = (int)fieldPosition.y;
                            fieldX = (int)fieldPosition.x + 1;
                        }
                        else
                        {
                            fieldY = (int)fieldPosition.y;
                            fieldX = (int)fieldPosition.x - 1;
                            swapDirection = "left";
                        }
                    }
                    else
                    {
                        if (direction.y < 0)
                        {
                            swapDirection = "bottom";
                            fieldY = (int)fieldPosition.y + 1;
                            fieldX = (int)fieldPosition.x;
                        }
                        else
                        {
                            swapDirection = "top";
                            fieldY = (int)fieldPosition.y - 1;
                            fieldX = (int)fieldPosition.x;
                        }
                    }
                }
            }
            GameCell nextCell = GameCell.GetCell(fieldX, fieldY);
            // Fixed-blocker and tutorial-locked target cells are refused before SwapBalls is
            // asked.
            if (nextCell != null && !nextCell.isBlocked && !nextCell.swapBlockInTutorial && Globals.field.SwapBalls(fieldObject.cell, nextCell))
            {
                // Clearing the flag after a successful swap limits one press to a single swap.
                isMouseDown = false;
            }
        }
        return false;
    }

    public void OnMouseUpAsButton()
    {
        if (Globals.inputBlocked) return;

        Vector2 fieldPosition = fieldObject.position;
        // The first tap stores this object as the selection, and the SwapBalls call below then
        // receives its own cell twice.
        if (SelectionBall.selectedBall == null)
        {
            SelectionBall.selectedBall = fieldObject;
        }
        else
        {
            if (SelectionBall.selectedBall != this)
            {
                string swapDirection = string.Empty;
                SelectionBall.hide();
                if (Mathf.Abs(fieldPosition.x - SelectionBall.selectedBall.position.x) >
                    Mathf.Abs(fieldPosition.y - SelectionBall.selectedBall.position.y))
                {
                    if (fieldPosition.x < SelectionBall.selectedBall.position.x)
                    {
                        swapDirection = "right";
                    }
                    else
                    {
                        swapDirection = "left";
                    }
                }
                else
                {
                    if (fieldPosition.y > SelectionBall.selectedBall.position.y)
                    {
                        swapDirection = "bottom";
                    }
                    else
                    {
                        swapDirection = "top";
                    }
                }
            }
        }
        // When SwapBalls refuses, the old selection marker is removed and the tapped object
        // becomes the new selection.
        if (!Globals.field.SwapBalls(SelectionBall.selectedBall.cell, fieldObject.cell))
        {
            SelectionBall.remove();
            SelectionBall.selectedBall = fieldObject;
        }
        // The selected event fires on every tap that passes the input block check, whether or not
        // a swap happened.
        GameEvents.OnFieldObjectSelected(fieldObject);

    }

    /// <summary>
    /// The pointer handlers only flip isMouseDown, which CheckDrag reads.
    /// </summary>
    void OnMouseDown()
    {
        isMouseDown = true;
    }

    void OnMouseUp()
    {
        isMouseDown = false;
    }

    void OnPointerDown()
    {
        isMouseDown = true;
    }

    void OnPointerUp()
    {
        isMouseDown = false;
    }

}
