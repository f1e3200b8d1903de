/*
 * A coroutine that checks every cell of the field once per frame. It finishes only after a pass in
 * which no cell has objects still moving or playing a blow animation.
 */
using System.Collections;

/// <summary>
/// Ожидание полной анимации движения
/// </summary>
public class GameWaitAnimation
{
    /// <summary>
    /// Ожидание полной анимации движения
    /// </summary>
    public static IEnumerator WaitMoveOrAnimation()
    {
      
        bool valid = false;

        while (valid == false)
        {
            valid = true;
            GameCell cell = null;
            for (int i = 0; i < Globals.field.cells.Count; i++)
            {
                for (int j = 0; j < Globals.field.cells[i].Count; j++)
                {
                    cell = GameCell.GetCell(i, j);
                    if (cell != null)
                    {
                        if (cell.AllFieldObjectArrived() == false || cell.AllFieldObjectAnimationPlayingBlow())
                        {
                            valid = false;
                            // The break leaves only the inner loop, but valid stays false, so
                            // another frame is awaited.
                            break;
                        }
                    }
                }
            }
            // At least one frame is always yielded, even if the field is already at rest.
            yield return null;
        }
    }
}
