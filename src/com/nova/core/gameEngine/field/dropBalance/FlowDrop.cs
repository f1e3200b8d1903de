/*
 * Runs one drop pass on the field and publishes its results. DropBalls moves the elements, then
 * every moved position is cloned into HistoryStorage, and all drop results go out together in a
 * single FieldEvent through EventEngine.
 */
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.drop;

using com.nova.core.gameEngine.gameEngineEvents;

using com.nova.core.gameEngine.history;



namespace com.nova.core.gameEngine.field.dropBalance {
	class FlowDrop : Flow {

		private Field _field;

		DropBalls db = new DropBalls();

		public FlowDrop() {
		}

		public bool Start( Field field ) {
			this._field = field;

			// DropBalls.BalanceField returns false, so Start always goes on to dispatch and
			// returns true.
			if ( this.db.BalanceField( field ) ) {
				return false;
			}

			this.DispatchDropEvents( db.DropResult );
			
			return true;
		}

		private void DispatchDropEvents( List<ResultDrop> dropResults ) {
			
			// With no drops, nothing is written to history and no event is sent.
			if ( dropResults.Count == 0 ) {
				return;
			}

            // History is written before the event is dispatched.
            this.SaveHistory(dropResults);

			Result result = new Result(null, null);
			DropEventData dropEventData = new DropEventData(result);
			
			for (int i = 0; i < dropResults.Count; i ++ ) {
				dropEventData.AddResult( dropResults[i] );
			}
			FieldEvent fe = new FieldEvent(dropEventData, null);
			EventEngine.Instance.Dispatch(fe);
		}

		private void SaveHistory(List<ResultDrop> dropResults) {
            for (int i = 0; i < dropResults.Count; i ++ ) {
				for ( int n = 0; n < dropResults[i].GameObjectPositions.Count; n ++ ) {
					HistoryStorage.Instance.AddMoveObject( dropResults[i].GameObjectPositions[n].CloneGameObjectPosition );
				}
			}
		}


	}
}
