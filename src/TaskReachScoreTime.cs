/*
 * Score goal played against a countdown. The constructor subscribes to score, move-end, ball and
 * level-start events and creates a timer for GameLevel.time that stays paused until the
 * level-start animation ends. Some newly created balls carry bonus time, and removing one adds 5
 * to the timer. When time runs out the end flag is set at once if the game is idle, otherwise at
 * the next move end.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class TaskReachScoreTime : Task
{
	public SimpleTimer timer;
	public bool timeEplaced;
	public int ballsRemovedCount;
	public List<Ball> ballsWithTime = new List<Ball>();
	
	/*
    * @method constructor
    */
	public TaskReachScoreTime () : base()
	{
		GameEvents.OnScoresChange += CheckTaskDone;
		GameEvents.OnMoveEnd += CheckLevelFinished;
		GameEvents.OnBallCreated += OnBallCreatedHandler;
		GameEvents.OnBallRemoved += OnBallRemovedHandler;
		GameEvents.OnLevelStartAniamtionEnd += OnGameInitialized;
		
		timer = SimpleTimer.SetTimeout(TimeEplacedHandler, GameLevel.time);
		timer.UpdateTimer();
		// Paused so the countdown does not run during the level-start animation.
		timer.OnPause = true;
	}

	void OnGameInitialized()
	{
		timer.OnPause = false;
	}
	
	void OnBallRemovedHandler (Ball sender)
	{
		// Bonus time counts only before the end game begins; clearing haveTime keeps one ball from
		// paying twice.
		if (sender.haveTime && Globals.endGameInitialized == false)
		{
			timer.leftTime += 5;
			if (ballsWithTime.Contains(sender))
			{
				ballsWithTime.Remove(sender);
			}
			sender.haveTime = false;
		}
	}
	
	internal void UpdateTimer()
	{
		// Replaces the timer with a fresh, unpaused one for the current GameLevel.time and clears
		// the time-out flag.
		SimpleTimer.RemoveTimer(timer);
		timer = SimpleTimer.SetTimeout(TimeEplacedHandler, GameLevel.time);
		timeEplaced = false;
	}
	
	protected void OnBallCreatedHandler (Ball ball)
	{
		// Counts created balls; a ball is tagged at the 36th creation since the last tag, or at
		// the first creation after that once fewer than 3 tagged balls remain.
		ballsRemovedCount++;
		
		if (ballsRemovedCount > 35 && ballsWithTime.Count < 3)
		{
			ballsRemovedCount = 0;
			ball.haveTime = true;
			ballsWithTime.Add(ball);
		}
	}
	
	private void TimeEplacedHandler ()
	{	
		timeEplaced = true;
		// Zeroing GameLevel.time lets the time check in CheckLevelFinished pass; if a move is
		// running, the move-end event finishes the check instead.
		GameLevel.time = 0;
		
		if (Globals.state == GameState.IDLE)
		{
			CheckLevelFinished();
		}
	}
	
	private void CheckLevelFinished ()
	{
		if (GameLevel.time == 0 && Globals.endGameInitialized == false && timeEplaced 
			&& !BallFish.animationPlaying && !BallCoconut.animationPlaying)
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
		SimpleTimer.RemoveTimer(timer);
		GameEvents.OnScoresChange -= CheckTaskDone;
		GameEvents.OnMoveEnd -= CheckLevelFinished;
		GameEvents.OnBallCreated -= OnBallCreatedHandler;
		GameEvents.OnBallRemoved -= OnBallRemovedHandler;

		base.DestroyObject ();
	}
}
