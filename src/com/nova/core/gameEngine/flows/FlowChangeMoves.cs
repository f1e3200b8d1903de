/*
 * Reads and changes the remaining move count of the current level. Every change goes through
 * SetDiff, which clamps at zero, stores the new value, and dispatches a change event with the old
 * and new counts. It then ends the game when moves reach zero, or continues it when they rise from
 * zero.
 */
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.changeMoves;

namespace com.nova.core.gameEngine.flows
{
    internal class FlowChangeMoves
    {
        /// <summary>
        /// A nonzero diff is applied immediately, so constructing the object can already change the
        /// moves.
        /// </summary>
        public FlowChangeMoves(int diffMoves = 0)
        {
            if (diffMoves != 0)
            {
                SetDiff(diffMoves);
            }
        }

        public bool SetMoves(int moves)
        {
            // Turns an absolute value into a difference; for example, wanting 8 with 5 left gives
            // +3.
            int diffMoves = moves - this.MovesCur;
     
            return SetDiff(diffMoves);
         
        }

        public bool SetDiff(int diffMoves)
        {
            int moves = this.MovesCur;

            int m = moves + diffMoves;
            // Example: 2 moves and a diff of -5 give -3, which is clamped to 0 and ends the game.
            if (m < 0) m = 0;

            // When the value does not change, for example a negative diff at 0, there is no event
            // and no end or continue.
            if (moves == m) return false;

            Game.Instance.Match3.FieldLevel.UpdateMoves(m);
            Dispatch(moves, m);

            if (m == 0)
            {
                new FlowEndGame("movesEnd");
            }

            // At this point m differs from moves, so coming from 0 means moves were added and play
            // resumes.
            if (moves == 0)
            {
                new FlowEndGame().ContinueGame();
            }             
            
            return true;
        }

        private void Dispatch(int mOld, int mNew)
        {
            ChangeMoveEventData data = new ChangeMoveEventData(mOld, mNew);

            FieldEvent fe = new FieldEvent(data);
            gameEngine.gameEngineEvents.EventEngine.Instance.Dispatch(fe);
        }

        public int MovesCur
        {
            get
            {
                return Game.Instance.Match3.FieldLevel.Moves;
            }
        }

        public bool IsMoves
        {
            get
            {
                return !(this.MovesCur == 0);
            }

        }
    }
}
