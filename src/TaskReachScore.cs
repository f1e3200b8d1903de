using UnityEngine;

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
