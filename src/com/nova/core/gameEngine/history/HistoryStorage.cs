/*
 * Singleton that logs events arriving through EventEngine as numbered HistoryMessages. It also
 * keeps a separate list of object positions added by callers, which GetFirstEntry searches from
 * newest to oldest.
 */
using com.nova.core.events;
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.@field;

namespace com.nova.core.gameEngine.history
{
	public class HistoryStorage
	{
		private static HistoryStorage _instance = null;
        public static HistoryStorage Instance
        {
            get
            {
                // Created lazily. The event subscription is made in the constructor, so nothing is
                // recorded before Instance is first read.
                if(_instance == null)
                {
                    _instance = new HistoryStorage();
                }
                return _instance;
            }
        }

		private uint _stepNum;
		private List<HistoryMessage> _history;
		private List<GameObjectPosition> _moveObject;

		private HistoryStorage()
		{
			_stepNum = 0;
			_history = new List<HistoryMessage>();
			EventEngine.Instance.AddEvenListener(string.Empty, CatchEvents);
			_moveObject = new List<GameObjectPosition>();
		}

		private void CatchEvents(Event eventData)
		{
			// Incremented before it is used, so the first recorded event gets step 1.
			++_stepNum;
			_history.Add(new HistoryMessage(_stepNum, eventData));
		}

		public int GetLastStepByGOID (string goId)
		{
			EventData ed = null;
			for( int i = _history.Count-1; i >= 0; i-- )
			{
				ed = _history[ i ].Event.EventData;
				return 0;
			} 
			return 0;
		}
		public void AddMoveObject( GameObjectPosition gopMove)
		{
			this._moveObject.Add (gopMove);
		}
		/// <summary>
		/// Walks the recorded positions from newest to oldest and returns the first point of arr
		/// equal to that position. For example, with moves at (1,1) then (2,2) and arr
		/// [(1,1),(2,2)], it returns (2,2). Returns null if nothing matches or arr is empty.
		/// </summary>
		public Point GetFirstEntry( List<Point> arr )
		{
			for( int i = this._moveObject.Count - 1; i>= 0; i-- )
			{
				for( int j = 0; j< arr.Count; j++ )
				{
					if (Point.Equals (this._moveObject[i].Point, arr[j])) {
						return arr[ j ];
					}
				}
			}
			return null;
		}
	}
}
