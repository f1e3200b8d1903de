/*
 * Pairs a game object with its field point and an optional target index; both the object and the
 * point can be replaced after creation. Clone builds a new position from the object's and the
 * point's own clone properties, and the copy's target index starts at zero.
 */
using System;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.@field;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.events.@field
{
    public class GameObjectPosition : ICloneable, ITargetSet
    {
        private GameObject _gameObject;
        private Point _point;
        private int _targetIndex;
        public GameObjectPosition(GameObject gameObject, Point point)
        {
            _gameObject = gameObject;
            _point = point;
            _targetIndex = 0;
        }

        #region member of class

        public GameObject GameObject
        {
            get { return _gameObject; }
        }
        public Point Point
        {
            get { return _point; }
        }

        public void UpdatePoint(Point newPoint)
        {
            _point = newPoint;
        }

        public void UpdateGameObject(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        /// <summary>
        /// Index zero means no target. IsTargetIndex is true only for values above zero, so a
        /// negative index also counts as none.
        /// </summary>
        public void SetTargetIndex(int targetIndex)
        {
            _targetIndex = targetIndex;
        }
        public bool IsTargetIndex()
        {
            return GetTargetIndex() > 0;
        }
        public int GetTargetIndex()
        {
            return _targetIndex;
        }

        /// <summary>
        /// Returns this instance itself, not a copy.
        /// </summary>
        public GameObjectPosition GetGameObject()
        {
            return this;
        }

       
        /// <summary>
        /// BP and Print read through the current object and point, so they throw if either one is
        /// null.
        /// </summary>
        public GOBaseProperties BP
        {
            get 
            {
                return GameObject.BaseProperties;
            }
        }
        public string Print
        {
            get 
            {
                return Point.Print();
            }
        }
        public GameObjectPosition CloneGameObjectPosition
        {
            get
            {
                return (GameObjectPosition)Clone();
            }
        }
        public object Clone()
        {
            return new GameObjectPosition(GameObject.CloneGamObject, Point.ClonePoint);
        }
        #endregion
    }
}
