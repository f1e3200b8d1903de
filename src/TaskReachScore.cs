using UnityEngine;
using com.nova.core.gameEngine.events.field.endGame;

public class TaskReachScore : Task
{
	/*
    * @method constructor
    */
	public TaskReachScore () : base()
	{
		GameEvents.OnScoresChange += CheckTaskDone;
		GameEvents.OnMoveEnd += CheckLevelFinished;
	}
	
	private void CheckLevelFinished ()
	{
		if (GameLevel.moves == 0 && Globals.endGameInitialized == false && !BallFish.animationPlaying && !BallCoconut.animationPlaying)
		{
			Globals.endGameInitialized = true;
		}
	}
	
	// The engine ends a score level when the moves run out: the score reached decides it, as
	// CheckField does for the collect task.
	internal override void CheckLevelFinished (EndGameEventData data)
	{
		base.CheckLevelFinished (data);
		if (data.Status == "continue")
			return;
		Globals.endGameInitialized = true;
		CheckTaskDone();
		if (isDone)
			TaskManager.OnGameWin();
		else
			TaskManager.OnGameLoose();
	}
	
	internal void Initialize(long scores)
	{		
		this.scores = scores;
	}
	
	public override void CheckTaskDone ()
	{
		base.CheckTaskDone();
		
		if (Scores.current >= scores)
		{
			isDone = true;
		}
	}
	
	
	internal override void DestroyObject ()
	{
		GameEvents.OnScoresChange -= CheckTaskDone;
		GameEvents.OnMoveEnd -= CheckLevelFinished;
		base.DestroyObject ();
	}
}
