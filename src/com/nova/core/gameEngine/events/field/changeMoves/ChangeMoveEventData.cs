/*
 * Event data for a change in the move count, holding the old and new values. It is named
 * changeMoves and always carries a null result.
 */
using com.nova.core.utils.JSON;

namespace com.nova.core.gameEngine.events.@field.changeMoves
{
    public class ChangeMoveEventData : FieldEventData
    {
        private int _movesOld;
        private int _movesNew;
        public ChangeMoveEventData(int movesOld, int movesNew) : base(FieldEventName.CHANGE_MOVES, null)
        {
            _movesNew = movesNew;
            _movesOld = movesOld;
        }

        #region member of class

        public int MovesNew
        {
            get { return _movesNew; }
        }
        public int MovesOld
        {
            get { return _movesOld; }
        }

        #endregion
    }
}
