/*
 * Describes one object falling from an old point to a new one. The new position is stored as the
 * only entry in the base position list, alongside the old point and the path list.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.field.drop
{
    public class ResultDrop : Result
    {
        private Point _oldPoint;
        private List<Point> _oneWay;

        public ResultDrop(GameObject gameObject, Point oldPoint, Point newPoint, List<Point> oneWay) : base(null, null)
        {
            // This must be the first position added, because the GameObjectPosition getter reads
            // index 0.
            AddGameObject(new GameObjectPosition(gameObject, newPoint));

            _oldPoint = oldPoint;
            _oneWay = oneWay;
        }

        public override string Print()
        {
            // Output has the form "id: old -> new", built from the object id, OldPoint and the
            // stored new point.
            var p = this.GameObjectPosition.GameObject.BaseProperties.Id;
            p += ": ";
            p += OldPoint.Print() + " -> ";
            p += this.GameObjectPosition.Point.Print();

            return p;
        }

        public Point OldPoint
        {
            get{return _oldPoint;}
        }

        public GameObjectPosition GameObjectPosition
        {
            get{return GameObjectPositions[0];}
        }

        public List<Point> OneWay
        {
            get{return _oneWay;}
        }
    }
}
