/*
 * Runs a repeating 7000 ms hint timer for the player and routes user swaps to FlowSwap. Init
 * captures the calling thread's synchronization context, so it must run before any tick fires, and
 * then starts the timer. Each tick is posted back to that context. The tick then dispatches a help
 * event that carries a cached set of field points. A successful swap clears that cache, so the
 * next tick searches the field again. Finish and Swap stop the timer, and Swap restarts it so the
 * delay counts from the move.
 */
using System.Collections.Generic;
using System.Timers;
using com.nova.core.gameEngine;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.help;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.match.swap;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.search;
using com.nova.core.utils;

namespace ValviVik.com.nova.core.gameEngine.match.swap
{
	class SwapWork
	{
		private static SwapWork _instance;
		private Timer _timer;
		private FlowSwap _flowSwap;

		private List<Point> retCombs;
		/// <summary>
		/// Ticks of System.Timers.Timer arrive on a pool thread, so this context moves hint work
		/// back to the thread that called Init.
		/// </summary>
		private System.Threading.SynchronizationContext _mainContext;

		private SwapWork()
		{
			_flowSwap = new FlowSwap();
			_timer = new Timer();
			_timer.Elapsed += OnTimedEvent;
			_timer.Interval = 7000;
		}

		public static SwapWork Instance
		{
			get
			{
				if (_instance == null) _instance = new SwapWork();
				return _instance;
			}
		}

		public void Init()
		{
			// With no current context, a plain SynchronizationContext posts callbacks to the
			// thread pool rather than to one fixed thread.
			_mainContext = System.Threading.SynchronizationContext.Current ?? new System.Threading.SynchronizationContext();
			StartTimer();
			retCombs = null;
		}
		
		public void Finish()
		{
			StopTimer();
		}

		public bool Swap(Interaction interaction)
		{
			// Pausing during the swap keeps a hint from being built against a field that is
			// mid-change.
			StopTimer();
			// The cast throws InvalidCastException if the interaction is not a SwapUser.
			bool result = _flowSwap.Swap((SwapUser) interaction);
			if (result == true)
				retCombs = null;
			StartTimer();
			return result;
		}

		private void OnTimedEvent(object source, ElapsedEventArgs e)
		{
			_mainContext.Post(_ =>
			{
				// A tick queued before StopTimer still runs here, so this check drops hints that
				// arrive after a stop.
				if (!_timer.Enabled)
					return;
				SendHelp();
				StartTimer();
			}, null);
		}

		private void SendHelp()
		{
			// The cached points are reused, so repeated ticks resend the same hint until a
			// successful swap or Init clears them.
			if (retCombs == null)
				SearchProCombo();
			HelpEventData data = new HelpEventData(retCombs);
			FieldEvent fieldEvent = new FieldEvent(data, null);
			EventEngine.Instance.Dispatch(fieldEvent);
		}

		private void SearchProCombo()
		{
			FlowSearchPreCombinations fScp = new FlowSearchPreCombinations();
			fScp.Init(Game.Instance.Match3.FieldLevel.Field, false);
			fScp.Start();	
			LevelScenario levelScenario = LevelScenarioWork.Instance.CurLevelScenario;
			
			// One detected pattern is picked at random, so successive searches can suggest
			// different moves.
			int number = NovaRandom.Instance.Num(0, fScp.DetectedPattern.Count - 1);
			
			
			// The points are cloned so the hint does not share point objects with the search flow.
			retCombs = Point.CloneList(fScp.DetectedPattern[number].SequenceInField);
		}

		private void StartTimer()
		{
			_timer.Interval = 7000;
			_timer.Start();

		}

		void StopTimer()
		{
			if (_timer == null)
				return;
			_timer.Stop();
		}
	}
}
