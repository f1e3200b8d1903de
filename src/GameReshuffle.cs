/*
 * Rebuilds the field view after a reshuffle event. It walks every cell, removes the view object of
 * the main element the engine had there before, and generates one for the main element there
 * after. AllInCenter separately sends every ball on the field toward the central cell.
 */
using System.Collections;
using UnityEngine;
using com.nova.core.gameEngine.events.field.reshuffle;

public class GameReshuffle
{

    public GameReshuffle()
    {

    }

    /// <summary>
    /// Все бонусы поставить в центральную клетку.
    /// </summary>
    public static void AllInCenter()
    {

        // Integer division picks the centre; both a 9 by 9 and an 8 by 8 field give (4, 4).
        int posX = NovaDllData.data.field.Width/2;
        int posY = NovaDllData.data.field.Height/2;

        GameCell cell = GameCell.GetCell(posX, posY);

        if (cell == null )
        {
            return;
        }

        Ball ball = null;
        for (int i = 0; i < NovaDllData.data.field.Width; i++)
        {
            for (int j = 0; j < NovaDllData.data.field.Height; j++)
            {
                ball = GameCell.GetBall(i, j);
                if (ball != null)
                {
                    ball.setViewDestinationCell(cell);
                }
            }
        }
    }

    /// <summary>
    /// Родительский объект с дочерними для Reshuffle.
    /// </summary>
    /// <param name="eventData">Reshuffle object.</param>
    public static IEnumerator ExecuteCoroutine(ReshuffleEventData eventData)
    {
        GameCell gameCell = null;
        com.nova.core.gameEngine.gameObjects.GameObject novaObject = null;
        com.nova.core.gameEngine.gameObjects.GameObject oldObject = null;
        FieldObject fieldObject = null;
        for (int i = 0; i < NovaDllData.data.field.Width; i++)
        {
            for (int j = 0; j < NovaDllData.data.field.Height; j++)
            {
                gameCell = Globals.field.cells[i][j];
                novaObject = eventData.Result.FieldAfter.GetCell(i, j).GetMainElement();
                oldObject = eventData.Result.FieldBefore.GetCell(i, j).GetMainElement();
                // Only cells with a main element both before and after the reshuffle are rebuilt,
                // and a new object is generated even when no old view object was found.
                if (novaObject != null && oldObject != null )
                {
                    fieldObject = gameCell.GetFieldObject(oldObject.BaseProperties.Id);
                    if (fieldObject != null)
                    {
                        fieldObject.Remove(false);
                        // Each removal waits at least one frame, so removals are spread over as
                        // many frames as there are objects removed.
                        yield return new WaitForSeconds(0.005f);
                    }
                    gameCell.GenerateFieldObject(novaObject, 0);
                }
            }
        }
        // BUSY is set only after every cell has been processed.
        Globals.state = GameState.BUSY;
    }
}
