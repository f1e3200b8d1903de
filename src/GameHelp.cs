/*
 * Highlights the main field object of each cell listed in a help event's points. Points that map
 * to no cell, and cells without a main object, are skipped; null data or a null point list does
 * nothing.
 */
using com.nova.core.gameEngine.events.field.help;

public class GameHelp
{
    public static void Execute(HelpEventData eventData)
    {
        if (eventData == null || eventData.Points == null)
        {
            return;
        }

        FieldObject main = null;
        GameCell cell = null;

        for (int Index = 0; Index < eventData.Points.Count; Index++)
        {
            cell = GameCell.GetCell(eventData.Points[Index].X, eventData.Points[Index].Y);
            if (cell != null)
            {
                main = cell.GetMain();
                if (main != null)
                {
                    main.Hightlight();
                }
            }
        }
    }
}
