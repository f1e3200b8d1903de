/*
 * Performs a player swap. It requires active gameplay and two non-null points, then runs
 * Match3Swap on the level's field. In check-only mode it returns whether the swap would complete
 * without side effects. Otherwise it dispatches the swap and destruction events and starts a
 * combo-combo swap. On completion it records both moved objects, marks the tact in progress, runs
 * the search-destroy-pour cascade and spends one move unless the swap is a cheat.
 */
using com.nova.core.flow;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects.individuals.tact.moveConcrete;
using com.nova.core.gameEngine.match.match3Events.events;
using com.nova.core.utils;
using com.nova.core;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.flows;
using com.nova.core.gameEngine.history;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.debug;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.flows;

namespace com.nova.core.gameEngine.match.swap
{
	class FlowSwap : Flow
	{
		private Match3Swap m3s = new Match3Swap ();
		private FlowChangeMoves _fcMoves;

		private SwapUser _su;
		private Field _field;

		public FlowSwap ()
		{
			_fcMoves = new FlowChangeMoves (0);
		}

		public bool Swap(SwapUser swapInteraction)
		{
			if (!TactManager.Instance.GamePlay) {
				return false;
			}
			if (!CheckData (swapInteraction)) {
				return false;
			}

			ResultSwap rs = SwapProcess ();
			// Returns before any event, history or move change, so a check-only swap leaves the
			// game state as it was.
			if (_su.CheckOnly) {
				return rs.Complete;
			}

			if (_su.withDispatchEvent) {
				DispatchEvent (rs);
			}
			if (rs.dispatch) {
				rs.DispatchEventDestruction ();
			}

			ResultSwapComboCombo rscc = null;
			if (rs is ResultSwapComboCombo) {
				rscc = (ResultSwapComboCombo)rs;
			}

			if (rscc != null) {
				rscc.Swap ();
			}

			if (rs.Complete) {
				// Both objects are recorded before the cascade, which queries HistoryStorage for
				// pattern activation points.
				HistoryStorage.Instance.AddMoveObject(rs.GameObjectPositions[0]);
				HistoryStorage.Instance.AddMoveObject(rs.GameObjectPositions[1]);
				TactManager.Instance.InProgress ();

				FSDPMParams fsdpm = new FSDPMParams ();
				fsdpm.dp = new DestructionParams ();
				// Clones are stored so the cascade's DestructionParams do not share point
				// instances with the SwapUser.
				fsdpm.dp.p1 = (Point)_su.P1.Clone();
				fsdpm.dp.p2 = (Point)_su.P2.Clone();
				fsdpm.mustBalance = rs.balance;

				StartSearchDestroyPour (fsdpm);

				if (!swapInteraction.Cheat) {
					// SetDiff(-1) reduces the remaining moves by one.
					_fcMoves.SetDiff (-1);
				}
				FlowMoveSpecRoot tactPut = new FlowMoveSpecRoot ();
			}

			return rs.Complete;
		}

		private void StartSearchDestroyPour(FSDPMParams fsdmp)
		{
			FlowSearchDestroyPourMatch.Instance.Start (_field, fsdmp);
		}

		private bool CheckData(SwapUser swapInteraction)
		{
			// The input is stored before the null checks, so _su is replaced even when the swap is
			// rejected.
			_su = swapInteraction;
			if (_su == null) {
				return false;
			}
			if (_su.P1 == null || _su.P2 == null) {
				return false;
			}

			return true;
		}

		private ResultSwap SwapProcess()
		{
			_field = Game.Instance.Match3.FieldLevel.Field;
			if (_field == null) {
				Log.ErrorMsg ("FieldLevel", "field is null.");
				return null;
			}

			SwapParams sp = new SwapParams ();
			sp.Cheat = _su.Cheat;
			// CheckOnly is copied only when set; otherwise SwapParams keeps its own default.
			if (_su.CheckOnly) {
				sp.CheckOnly = _su.CheckOnly;
			}
			m3s.InitSwapParams (sp);
			return m3s.Swap (_field, _su.P1, _su.P2);
		}

		private void DispatchEvent(ResultSwap sr)
		{
			SwapEventData sed = new SwapEventData (sr);
			FieldEvent fieldEvent = new FieldEvent (sed, null);
			EventEngine.Instance.Dispatch (fieldEvent);
		}
	}
}
