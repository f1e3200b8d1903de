/*
 * Goal of clearing every glass from the field while scoring above a threshold. The constructor
 * subscribes to score, move-end and field-initialized events, and DestroyObject removes them.
 * After each move, once fish and coconut animations are idle, the goal is rechecked; when done
 * with moves left, the ending starts once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskBlowAllGlasses : Task
{
	public bool gameEndingStarted;
	public bool fieldInitialized;
	public TaskBlowAllGlasses () : base()
	{
		GameEvents.OnScoresChange += CheckTaskDone;
		GameEvents.OnMoveEnd += CheckLevelFinished;
		GameEvents.OnFieldInitialized += OnFieldInitializedHandler;

		Globals.gameEndingStarted = false;
	}

	void OnFieldInitializedHandler()
	{
		fieldInitialized = true;
	}

	void CheckLevelFinished ()
	{
		if (!BallFish.animationPlaying && !BallCoconut.animationPlaying)
		{	
			CheckTaskDone();
			if (isDone && GameLevel.moves > 0 && !gameEndingStarted)
			{
				InitializeGameEnding();
				gameEndingStarted = true;
				Globals.gameEndingStarted = true;
			}
		}
	}
	
	internal void Initialize(long scores)
	{		
		this.scores = scores;
	}
	
	public override void CheckTaskDone ()
	{
		base.CheckTaskDone();
		// isDone is recomputed from scratch each call, so it can turn false again, and it stays
		// false until the field is initialized.
		isDone = false;

		bool glassOnField = false;
		if (fieldInitialized)
		{
			for (int row = 0; row < GameConfig.FIELD_SIZE; row++)
			{
				for (int col = 0; col < GameConfig.FIELD_SIZE; col++)
				{
					if (GameCell.GetGlass(row, col) != null)
					{
						glassOnField = true;
						// Stops at the first glass found; the outer check below ends the row loop
						// too.
						break;
					}
				}

				if (glassOnField)
				{
					break;
				}
			}

			// The score must strictly exceed the target, e.g. 5000 against a target of 5000 is not
			// enough.
			if (!glassOnField && Scores.current > scores)
			{
				isDone = true;
			}
		}
	}
	
	public void InitializeGameEnding()
	{
		// Reschedules itself every 0.25 seconds while moves remain; each pass, including the last,
		// may spawn a candy at the first blowable fish and then runs the move-end handler.
		if (GameLevel.moves > 0)
		{
			SimpleTimer.SetTimeout(InitializeGameEnding, 0.25f);
		}
		
		List<FieldObject> fishCell = BallFish.getBlowableBalls();
		if (fishCell.Count > 0)
		{
			// Candy type is 1 to ballsCount and direction is randomly 1 or -1.
			CandyAnimation ball = CandyAnimation.Create(UnityEngine.Random.Range(0, GameLevel.current.ballsCount) + 1, 
			                                            GameCell.GetCell(fishCell[0].position), 
			                                            UnityEngine.Random.Range(0,2) == 1 ? 1 : -1, 
			                                            Ball.Type.SIMPLE, true);
		}
		
		GameLevel.OnMoveEndHandler();
	}

	internal override void DestroyObject ()
	{
		GameEvents.OnScoresChange -= CheckTaskDone;
		GameEvents.OnMoveEnd -= CheckLevelFinished;
		GameEvents.OnFieldInitialized -= OnFieldInitializedHandler;
		base.DestroyObject ();
	}
}
