/*
 * Base for level goals: holds the target score and done flag and offers virtual hooks for
 * subclasses; the event-data CheckLevelFinished copies GameLevel.moves into GameLevel.movesIsDone,
 * and GetAnalyticParameters returns null by default.
 */
using UnityEngine;
using com.nova.core.gameEngine.events.field.endGame;

public class Task
{	
	public long scores;
	public bool isDone;
	
	public virtual void EndingStart()
	{
	}
	
	public virtual void CheckTaskDone()
	{	
	}
	
	virtual internal void DestroyObject()
	{
	}

	virtual internal void CheckLevelFinished()
	{
	}

	virtual internal void CheckField(EndGameEventData data)
	{
	}

	virtual internal void CheckLevelFinished(EndGameEventData data)
	{
		GameLevel.movesIsDone = GameLevel.moves;
	}

	virtual internal string[] GetAnalyticParameters()
	{
		return null;
	}
}
