/*
 * Game object position that also remembers where the object came from: the base point holds the
 * new location and PointOld the previous one.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.field.moving
{
    public class GameObjectPositionMove : GameObjectPosition
    {
        private Point _pointOld;

        /// <summary>
        /// The argument order is new point first, then old point.
        /// </summary>
        public GameObjectPositionMove(GameObject gameObject, Point pointNew, Point pointOld) : base(gameObject, pointNew)
        {
            _pointOld = pointOld;
        }

        public Point PointOld
        {
            get {return _pointOld;}
        }
    }
}
