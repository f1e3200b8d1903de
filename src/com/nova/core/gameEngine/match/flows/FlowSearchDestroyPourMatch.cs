/*
 * Runs the match cascade after a move or a special destruction. The loop optionally drops and
 * pours, then repeatedly finds combinations, destroys them and rebalances until none remain. If
 * the board then offers no possible move and no layer-1 square, a reshuffle is tried, and the
 * whole loop repeats after a successful one. The tact is freed at the end, and a win is started
 * when the level targets are complete. The instance is shared, so its flows and fields are reused
 * across calls.
 */
using System;

using com.nova.core.debug;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.search;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field.dropBalance;
using com.nova.core.gameEngine.pour;
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.match.destruction;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.flows;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.match.flows
{
	public class FlowSearchDestroyPourMatch
	{
		private static FlowSearchDestroyPourMatch _instance;

		private FlowGetCombinations _fgc = new FlowGetCombinations ();

		private FlowDrop _fDrop;
		private FlowPour _fPour;
		private FlowDestructionConversion _fDestruction;

		private Field _field;
		private FSDPMParams _fsdmp;

		private FlowSearchDestroyPourMatch()
		{
			_fgc = new FlowGetCombinations ();
			_fDestruction = new FlowDestructionConversion ();
			_fDrop = new FlowDrop ();
			_fPour = new FlowPour ();
		}

		public static FlowSearchDestroyPourMatch Instance
		{
			get {
				if (_instance == null) {
					_instance = new FlowSearchDestroyPourMatch ();
				}
				return _instance;
			}
		}

		public bool Start(Field field, FSDPMParams fsdmp = null)
		{
			if (fsdmp == null) {
				_fsdmp = new FSDPMParams ();
			} else {
				_fsdmp = fsdmp;
			}
			_field = field;
			// Destruction is initialised once per Start with the caller's swap points; each later
			// pass of the loop reuses them.
			_fDestruction.Init (_fsdmp.dp);

			bool isExit = false;
			bool isSearch = true;
			do {

				isSearch = true;
				if (_fsdmp.mustBalance) {
					Balance ();
				}

				while (isSearch) {

					// The search reads the level's current field while destruction and balance use
					// the field passed in; the callers shown pass that same level field.
					_fgc.Init (Game.Instance.Match3.FieldLevel.Field, false);
					_fgc.Start ();

					if (_fgc.Combinations.Count > 0) {
						_fDestruction.Destruction (_fgc.Combinations, _field);

						// Each destruction is followed by drop and pour so the next search sees
						// the refilled board.
						Balance ();

						isSearch = true;
					} else {
						isSearch = false;
					}
				}

				// The cascade ends when a move exists. Otherwise it reshuffles and goes round
				// again, stopping if the reshuffle finds no layout or its Start returns false.
				if (!IsPreCombinations ()) {

					if (!ProcessPreCombination ()) {
						isExit = true;
					}
				} else {
					isExit = true;
				}
			} while(!isExit);

			if (_fsdmp.sendEventTactEnd) {
				TactManager.Instance.Free ();
			}

			if (Game.Instance.Match3.FieldLevel.Targets.Complete) {
				new FlowEndGame ("win");
			}

			return true;
		}

		private void Balance()
		{
			_fDrop.Start (_field);
			_fPour.Start (_field);
		}

		private bool ProcessPreCombination()
		{
			FlowReshuffle f = new FlowReshuffle(true);
			f.Init (_field);
			if (!f.IsVariants ()) {
				Console.WriteLine("--------------------");
				Console.WriteLine("Not preCombinations.");
				Console.WriteLine("--------------------");
				return false;
			}

			return f.Start ();
		}

		private bool IsPreCombinations()
		{
			// Pre-combinations are near-complete patterns such as those registered in
			// TComb.CreatePreCombination.
			FlowSearchPreCombinations fspc = new FlowSearchPreCombinations ();
			fspc.Init (_field, true);
			fspc.Start ();
			if (fspc.CountPreCombinations > 0) {
				return true;
			}

			GameObject go;
			for (int w = 0; w < _field.Width; w++) {
				for (int h = 0; h < _field.Height; h++) {
					go = _field.GetCell(w, h).GetMainElement();
					// Elements whose Id contains "w" are wrapped in FlowDestructionSquare, whose
					// constructor casts their destroy behavior to DestroySquare. A layer-1 square
					// also counts as an available move.
					if(go.BaseProperties.Id.IndexOf("w") != -1){
						FlowDestructionSquare fds = new FlowDestructionSquare (go);
						if (fds.GetLayer == 1) {
							return true;
						}
					}
				}
			}

			return false;
		}
	}
}
