/*
 * Position entry for a destroyed object that also records the points awarded. The points are read
 * once, at construction, from the object's destroy behaviour.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.@field;
using com.nova.core.debug;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;

namespace com.nova.core.gameEngine.events.@field.destruction
{
    public class GameObjectDestruction : GameObjectPosition
    {
        private int _points;
        public GameObjectDestruction(GameObject gameObject, Point point) : base(gameObject, point)
        {
            InitPoints();
        }
        public GameObjectDestruction(GameObjectPosition gameObject) : base(gameObject.GameObject, gameObject.Point)
        {
            InitPoints();
        }
        /// <summary>
        /// When the object has no destroy behaviour, the points stay 0. Later changes to the
        /// behaviour are not reflected.
        /// </summary>
        private void InitPoints()
        {
            GOBDestroy destroy = GameObject.Destroy();
            if (destroy == null)
            {
                return;
            }
            _points = destroy.Points;
        }

        public virtual int Points
        {
            get 
            {
                return _points;
            }
        }
    }
}
