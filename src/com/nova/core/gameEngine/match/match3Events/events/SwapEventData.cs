/*
 * Event data named "swap" wrapping a swap Result, plus the move counter before and after the swap
 * as set through UpdateMoves. Print shows only the wrapped result.
 */
using com.nova.core.utils;
using com.nova.core.events;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.@field;

namespace com.nova.core.gameEngine.match.match3Events.events
{
    public class SwapEventData : FieldEventData
    {
        private int _movesBefore;
        private int _movesAfter;

		public SwapEventData (com.nova.core.gameEngine.events.field.Result result) : base ("swap", result)
        {
           
        }

        /// <summary>
        /// Until this is called, both move counts stay at the int default of zero.
        /// </summary>
        public void UpdateMoves(int movesBefore, int movesAfter)
        {
            _movesBefore = movesBefore;
            _movesAfter = movesAfter;
        }

        public int MovesBefore
        {
            get
            {
                return _movesBefore;
            }
        }
        public int MovesAfter
        {
            get
            {
                return _movesAfter;
            }
        }

		public override string Print ()
		{
			return Result.Print ();
		}
    }
}
