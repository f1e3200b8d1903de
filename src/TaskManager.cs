/*
 * Creates the level's goal object and reports level outcomes. Initialize builds the task for the
 * given Type from GameLevel.current, stores it in currentTask and resets the score and global
 * end-of-game flags, so it must run before the outcome methods. Give-up, exit and loss reporting
 * read currentTask for analytics; every outcome method reads GameLevel.current. Events go out as
 * flat key/value string arrays, and OnAnimationEnd picks the follow-up window from win and calls
 * DestroyObject on the task.
 */
using System;
using System.Collections.Generic;

public class TaskManager
{	
	public enum Type {
		REACH_SCORE = 1,
		BLOW_ALL_GLASSES = 2,
		COLLECT_ITEMS = 3,
		REACH_SCORE_TIME = 4,
	};
	
	/// <summary>
	/// Set true in BlowSpecialBalls only when the score exceeds the first star threshold, set false
	/// by OnGiveUp and OnGameLoose; Initialize leaves it as it was.
	/// </summary>
	public static bool win;
	
	public static Task currentTask = null;
	
	private static Int32 blowesCount;
	
	public static void Initialize(Type type)
	{
		
		// Every task's target score is the first star threshold; an unlisted type leaves
		// currentTask as it was.
		switch (type)
		{
		case Type.REACH_SCORE:
			TaskReachScore _TaskReachScore = new TaskReachScore();
			_TaskReachScore.Initialize(GameLevel.current.scoresStars[0]);
			currentTask = _TaskReachScore;
			break;
		case Type.BLOW_ALL_GLASSES:
			TaskBlowAllGlasses _TaskBlowAllGlasses = new TaskBlowAllGlasses();
			_TaskBlowAllGlasses.Initialize(GameLevel.current.scoresStars[0]);
			currentTask = _TaskBlowAllGlasses;
			break;
		case Type.COLLECT_ITEMS:
			TaskCollectItems _TaskCollectItems = new TaskCollectItems();
			_TaskCollectItems.Initialize(GameLevel.current.scoresStars[0],GameLevel.current.targetItems);
			currentTask = _TaskCollectItems;
			break;
		case Type.REACH_SCORE_TIME:
			TaskReachScoreTime _TaskReachScoreTime = new TaskReachScoreTime();
			_TaskReachScoreTime.Initialize(GameLevel.current.scoresStars[0]);
			currentTask = _TaskReachScoreTime;
			break;
		}
		
		Scores.current = 0;

		Globals.endGameInitialized = false;
		Globals.gameEndingStarted = false;
		Globals.gameStarted = false;

		// Removing before adding keeps one subscription across repeated Initialize calls.
		GameEvents.OnMoveEnd -= OnMoveEndHandler;
		GameEvents.OnMoveEnd += OnMoveEndHandler;
	}
	
	private static void OnMoveEndHandler ()
	{
		
	}
	
	internal static void OnGameWin()
	{
		BlowSpecialBalls();

		// ANALYTIC
		List<string> userParam = new List<string> ();
		// Parameters alternate key and value, so each pair of Add calls must stay together and in
		// order.
		int playNumber = IncludeDll.instance.novaManager.GetCountPlay (GameLevel.current.id);
		string scenarioType = IncludeDll.instance.novaManager.GetScenarioName (GameLevel.current.id, playNumber);
		userParam.Add ("level");
		userParam.Add (GameLevel.current.id.ToString ());
		userParam.Add ("score");
		userParam.Add (Scores.current.ToString ());
		userParam.Add ("move");
		userParam.Add (GameLevel.movesIsDone.ToString ());
		userParam.Add ("duration");
		userParam.Add (GetDurationLevel());
		userParam.Add ("playOneCount");
		userParam.Add (GameLevel.current.playOnShowNumber.ToString ());
		userParam.Add ("balance");
		userParam.Add (Main.user.coins.ToString());
		userParam.Add ("stars");
		userParam.Add (GameLevel.stars.ToString());
		userParam.Add ("play_count");
		userParam.Add (playNumber.ToString());
		userParam.Add ("scenario");
		userParam.Add (scenarioType);
		EventAnalysis.Events ("Level_Win", userParam.ToArray ());
	}
	
	private static void BlowSpecialBalls()
	{
		if(Scores.current > GameLevel.current.scoresStars[0])
		{
			win = true;
		}

		LevelEndAnimation.Instance.InitInfo (win);
	}
	
	/// <summary>
	/// A give-up from the exit button skips the Level_Loose event but still shows the loss screen.
	/// </summary>
	internal static void OnGiveUp(bool fromExitButton = false)
	{
		if (!fromExitButton)
		{
			List<string> userParam = new List<string> ();
			string[] puzzleInfo = currentTask.GetAnalyticParameters();
			int playNumber = IncludeDll.instance.novaManager.GetCountPlay (GameLevel.current.id);
			string scenarioType = IncludeDll.instance.novaManager.GetScenarioName (GameLevel.current.id, playNumber);
			userParam.Add ("level");
			userParam.Add (GameLevel.current.id.ToString ());
			userParam.Add ("duration");
			userParam.Add (GetDurationLevel());
			userParam.Add ("score");
			userParam.Add (Scores.current.ToString ());
			userParam.Add ("playOneCount");
			userParam.Add (GameLevel.current.playOnShowNumber.ToString ());
			if (puzzleInfo != null)
			{
				userParam.AddRange (puzzleInfo);
			}
			userParam.Add ("play_count");
			userParam.Add (playNumber.ToString());
			userParam.Add ("scenario");
			userParam.Add (scenarioType);
			EventAnalysis.Events ("Level_Loose", userParam.ToArray ());
		}
		
		win = false;
		LevelEndAnimation.Instance.InitInfo (false);
	}
	
	internal static void ExitLevel()
	{
		List<string> userParam = new List<string> ();
		string[] puzzleInfo = currentTask.GetAnalyticParameters();
		int playNumber = IncludeDll.instance.novaManager.GetCountPlay (GameLevel.current.id);
		string scenarioType = IncludeDll.instance.novaManager.GetScenarioName (GameLevel.current.id, playNumber);
		userParam.Add ("level");
		userParam.Add (GameLevel.current.id.ToString ());
		userParam.Add ("duration");
		userParam.Add (GetDurationLevel());
		userParam.Add ("score");
		userParam.Add (Scores.current.ToString ());
		userParam.Add ("playOneCount");
		userParam.Add (GameLevel.current.playOnShowNumber.ToString ());
		userParam.Add ("move");
		userParam.Add (GameLevel.moves.ToString ());
		if (puzzleInfo != null)
		{
			userParam.AddRange (puzzleInfo);
		}
		userParam.Add ("play_count");
		userParam.Add (playNumber.ToString());
		userParam.Add ("scenario");
		userParam.Add (scenarioType);
		EventAnalysis.Events ("Level_Exit", userParam.ToArray ());
	}
	
	internal static void OnGameLoose()
	{
		List<string> userParam = new List<string> ();
		string[] puzzleInfo = currentTask.GetAnalyticParameters ();
		userParam.Add ("level");
		userParam.Add (GameLevel.current.id.ToString ());
		userParam.Add ("duration");
		userParam.Add (GetDurationLevel());
		userParam.Add ("score");
		userParam.Add (Scores.current.ToString ());
		if (puzzleInfo != null)
		{
			userParam.AddRange (puzzleInfo);
		}
		EventAnalysis.Events ("PreLoose", userParam.ToArray ());

		// Reports the loss and opens the in-game failure window; the end animation and
		// OnAnimationEnd follow from other paths.
		LevelFailedIngame.Instance.InitInfo (false, false);
		win = false;
	}
	
	internal static void OnAnimationEnd ()
	{
		StatusBar.Instance.ShowMap();
		
		if (win)
		{
			// Rate-us appears when its status is Later and the level id is SHOW_RATEUS or a
			// multiple of 5 beyond it, e.g. with SHOW_RATEUS at 10, levels 10, 15 and 20.
			if (RateUsWindow.Instance.status == RateUsWindow.Status.Later && 
				GameLevel.current.id >= GameConfig.SHOW_RATEUS && 
				(GameLevel.current.id - GameConfig.SHOW_RATEUS) % 5 == 0)
			{
				RateUsWindow.Instance.InitInfo();
			}
			else
			{
				LevelCompleted.Instance.InitInfo();
			}
		}
		else
		{
			LevelFailed.Instance.InitInfo ();

			// When ShowLevelLoose is set, a count of 3 offers boosters and resets the count, any
			// other count offers coins; the flag flips on each loss, so an offer shows on every
			// other loss.
			OfferPopup.Instance.countLoose ++;

			if (OfferPopup.Instance.ShowLevelLoose && OfferPopup.Instance.countLoose == 3)
			{
				OfferPopup.Instance.countLoose = 0;
				OfferPopup.Instance.InitInfo (OfferPopup.TypeOffer.Boosters);
			}
			else if (OfferPopup.Instance.ShowLevelLoose && OfferPopup.Instance.countLoose != 3)
			{
				OfferPopup.Instance.InitInfo (OfferPopup.TypeOffer.Coins);
			}

			OfferPopup.Instance.ShowLevelLoose = !OfferPopup.Instance.ShowLevelLoose;
		}
		
		// Unsubscribes the task's handlers; currentTask still refers to it afterwards.
		currentTask.DestroyObject ();
	}

	static string GetDurationLevel()
	{
		// Elapsed time since Globals.start_load_level, in the units of Main.GetUnixTime.
		return (Main.GetUnixTime () - Globals.start_load_level).ToString();
	}
}
