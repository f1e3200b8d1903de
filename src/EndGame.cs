/*
 * Sets the task's done flag from the "win" status before its level-finish check reads it, then
 * clears history.
 */
using com.nova.core.gameEngine.events.field.endGame;
using UnityEngine;

public class EndGame 
{
	public const string STATUS_WIN = "win";

	public static void Execute(EndGameEventData data)
	{
		bool win = data.Status == STATUS_WIN;
		TaskManager.currentTask.isDone = win;

        TaskManager.currentTask.CheckLevelFinished(data);

        IncludeDll.instance.novaManager.ClearHistory();
    }
}
