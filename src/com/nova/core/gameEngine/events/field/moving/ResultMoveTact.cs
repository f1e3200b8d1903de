/*
 * Result with no before or after field that gathers object moves in its own list, separate from
 * the base position list, in call order.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.events.field.moving
{
    public class ResultMoveTact : Result
    {
        private List<GameObjectPositionMove> _moveObjects;

        public ResultMoveTact() : base(null, null)
        {
            _moveObjects = new List<GameObjectPositionMove>();
        }

        public void AddObjectsMove(GameObjectPositionMove gopm)
        {
            _moveObjects.Add(gopm);
        }

        public List<GameObjectPositionMove> ObjectsMove
        {
            get{return _moveObjects;}
        }
    }
}
