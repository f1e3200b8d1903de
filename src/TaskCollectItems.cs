/*
 * Goal of completing every target item in a level. Initialize subscribes to ball-fall, move-end
 * and score events. After idle animations, CheckLevelFinished rechecks completion, starts the
 * ending once if done with moves left, and at zero moves ends the level through CheckField, where
 * the engine's status picks win or loss. GetAnalyticParameters builds key/value pairs for loss and
 * exit analytics, preferring a count of open puzzle-drop targets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.nova.core.gameEngine.events.field.endGame;

public class TaskCollectItems : Task
{
	public static List<Ball> strippedBallsToBlow = new List<Ball>();
	public int[] ingradients = new int[] { 1, 0, 0};	
	public int[] ingradientsOnField = new int[3];	
	public bool ingradientGenerated;
	public List<BallIngradient> ingradientsGenerated = new List<BallIngradient>();
	
	public List<TargetItem> targetItem;
	public bool gameEndingStarted;
	public int allIngridient;
	public int ballsToBlowCount;

	internal void Initialize (long scores, List<TargetItem> targetItem)
	{
		// Adds to allIngridient without resetting it, so with the default {1,0,0} one call gives 1
		// and a second call gives 2.
		foreach (int ing in ingradients)
		{
			allIngridient += ing;
		}
		
		this.scores = scores;
		
		GameEvents.OnAllBallsFelldown += OnAllBallsFelldownHandler;
		GameEvents.OnMoveEnd += CheckLevelFinished;
		GameEvents.OnScoresChange += CheckTaskDone;

		Globals.gameEndingStarted = false;
		this.targetItem = targetItem;
	}
	
	void OnAllBallsFelldownHandler ()
	{
		ingradientGenerated = false;
	}
	
	internal override void CheckLevelFinished (EndGameEventData data)
	{
		base.CheckLevelFinished (data);

		if (!BallFish.animationPlaying && !BallCoconut.animationPlaying)
		{
			CheckTaskDone();

			if(isDone && GameLevel.moves > 0 && !gameEndingStarted)
			{
				InitializeGameEnding();
				gameEndingStarted = true;
				Globals.gameEndingStarted = true;
			}

			// Zero moves ends the level here once; Globals.endGameInitialized keeps later move-end
			// events from ending it again.
			if (GameLevel.moves == 0 && Globals.endGameInitialized == false && !BallFish.animationPlaying)
			{
				Globals.endGameInitialized = true;
				CheckField(data);
			}
			else
			{
				// Otherwise boosters lock and CheckField is hooked to ZeroMoveCount; removing
				// before adding keeps a single subscription however many moves pass.
				MainGame.Instance.LockBoosterIconButton();
				MainGameVertical.Instance.LockBoosterIconButton();

				GameEvents.ZeroMoveCount -= CheckField;
				GameEvents.ZeroMoveCount += CheckField;
			}
				
			// A "continue" status unlocks the boosters again in the same call.
			if(data.Status == "continue")
			{
				MainGame.Instance.UnlockBoosterIconButton();
				MainGameVertical.Instance.UnlockBoosterIconButton();
			}
		}
	}

	internal override void CheckField (EndGameEventData data)
	{
		Globals.endGameInitialized = true;

		// Only "win" counts as a win; any other status, "continue" included, leads to OnGameLoose.
		if(data.Status == "win")
		{
			isDone = true;
			TaskManager.OnGameWin();
		}
		else
		{
			TaskManager.OnGameLoose();
		}
	}

	/// <summary>
	/// Decides from isDone instead of an event status.
	/// </summary>
	void CheckField ()
	{
		Globals.endGameInitialized = true;

		if (isDone)
		{
			TaskManager.OnGameWin();
		}
		else
		{
			TaskManager.OnGameLoose();
		}
	}

	public override void CheckTaskDone ()
	{
		// Once done it stays done; an empty target list counts as done, since zero complete equals
		// zero targets.
		if (isDone)
		{
			return;
		}

		int countTarget = targetItem.Count;
		int completeCount = 0;
		for (int i = 0; i < targetItem.Count; i ++)
		{
			if (targetItem[i].complite)
			{
				completeCount++;
			}
		}

		if (completeCount == countTarget)
		{
			isDone = true;
		}
	}
	
	public void InitializeGameEnding()
	{
		if (GameLevel.moves > 0)
		{
			SimpleTimer.SetTimeout(InitializeGameEnding, 0.25f);
		}
		
		List<FieldObject> fishCell = BallFish.getBlowableBalls();
		if (fishCell.Count > 0)
		{
			CandyAnimation ball = CandyAnimation.Create(UnityEngine.Random.Range(0, GameLevel.current.ballsCount) + 1, 
			                                            GameCell.GetCell(fishCell[0].position), 
			                                            UnityEngine.Random.Range(0,2) == 1 ? 1 : -1, 
			                                            Ball.Type.SIMPLE, true);
		}
		
		GameLevel.OnMoveEndHandler();
	}

	internal override void DestroyObject ()
	{
		GameEvents.OnAllBallsFelldown -= OnAllBallsFelldownHandler;
		GameEvents.OnMoveEnd -= CheckLevelFinished;
		GameEvents.OnScoresChange -= CheckTaskDone;
		GameEvents.ZeroMoveCount -= CheckField;

		base.DestroyObject ();
	}

	internal override string[] GetAnalyticParameters ()
	{
		if (targetItem == null || targetItem.Count == 0)
		{
			return null;
		}

		// The puzzle-drop summary takes priority; otherwise each target with a type name adds a
		// "targetN" key and a "type:remaining" value, N counting list positions from 1, so skipped
		// targets leave gaps such as target1, target3.
		List<string> puzzle = PuzzleDropAnalytic();
		if(puzzle == null)
		{
			string novaName = null;
			puzzle = new List<string> ();
			for (int cnt = 0; cnt < targetItem.Count; cnt ++)
			{
				novaName = GetNovaName(cnt);
				if(string.IsNullOrEmpty(novaName))
				{
					continue;
				}
				puzzle.Add("target" + (cnt + 1));
				puzzle.Add(novaName + ":" + GetCurrentCount(cnt));
			}
		}
		return puzzle.ToArray();
	}

	string GetCurrentCount(int targetIndex)
	{
		if (targetItem == null || targetIndex < 0 || targetIndex >= targetItem.Count || targetItem[targetIndex] == null)
		{
			return "-";
		}

		if (GameLevel.current != null)
		{
			var target = GameLevel.current.GetNovaTarget(targetItem [targetIndex].novaType);
			if( target != null)
			{
				// Remaining is the absolute difference, e.g. a target of 20 with 7 collected gives
				// "13".
				return Mathf.Abs(target.CountTarget-target.CurrentTarget).ToString();
			}
		}

		// Used when no level is loaded or the level has no target of this type.
		return Mathf.Abs(targetItem [targetIndex].currentTarget - targetItem [targetIndex].countTarget).ToString();
	}

	string GetNovaName(int targetIndex)
	{
		if (targetItem != null && targetIndex >= 0 && targetIndex < targetItem.Count && targetItem[targetIndex] != null)
		{
			return targetItem[targetIndex].novaType;
		}
		return string.Empty;
	}

	List<string> PuzzleDropAnalytic()
	{
		if (targetItem == null || targetItem.Count == 0)
		{
			return null;
		}

		int puzzleDropTargets = 0;
		int resultType = 0;
		// Level targets are read when loaded; otherwise the task's own item list is scanned.
		if (GameLevel.current != null && GameLevel.current.TargetsNova != null)
		{
			for (int i = 0; i < GameLevel.current.TargetsNova.Count; i ++ )
			{
				// With level targets, incomplete puzzle-drop targets are counted, as in the fallback
				// below.
				if (Filler.SourchType (GameLevel.current.TargetsNova [i].IdTarget, GameConfig.TargetPuzzleDrop, out resultType))
				{
					if (GameLevel.current.TargetsNova [i].Complete)
					{
						continue;
					}
					puzzleDropTargets ++;
				}
			}
		}
		else
		{
			for(int i = 0; i < targetItem.Count; i ++ )
			{
				if (Filler.SourchType (targetItem[i].novaType, GameConfig.TargetPuzzleDrop, out resultType) && !targetItem[i].complite)
				{
					puzzleDropTargets ++;
				}
			}
		}

		// All open puzzle-drop targets report under one target1 key, e.g. two give "pd:2"; none
		// returns null so the caller falls back.
		if(puzzleDropTargets > 0)
		{
			List<string> result = new List<string> ();
			result.Add ("target1");
			result.Add ("pd:" + puzzleDropTargets);
			return result;
		}
		return null;
	}
}
