/*
 * Keeps an ordered list of game objects, each with an optional field position, and hands them out
 * one at a time. GetGameObject removes and returns the first entry at the requested point. When no
 * point is given or none matches, it returns the first entry overall. HasPoint lets callers test
 * whether a position is already queued.
 */
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.@field;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.search;
using com.nova.core.dataContract.gameEngine;

namespace com.nova.core.gameEngine.pour.control.pool
{
    class PoolItems
    {
        private List<GameObjectPosition> _poolObjects;

        public PoolItems()
        {
            _poolObjects = new List<GameObjectPosition>();
        }
        /// <summary>
        /// An object added without a position never matches a point request; it is only handed out
        /// as the first entry.
        /// </summary>
        public void AddObject(GameObject gameObject, Point position = null)
        {
            AddObject(new GameObjectPosition(gameObject, position));
        }

        public void AddObject(GameObjectPosition gameObjectPosition)
        {
            _poolObjects.Add(gameObjectPosition);
        }
        public GameObjectPosition GetGameObject(Point point)
        {
            // An empty pool returns null.
            if (_poolObjects.Count == 0)
            {
                return null;
            }
            if (point == null)
            {
                return GetAndRemoveItem(0);
            }
            
            for (int i = 0; i < _poolObjects.Count; i++)
            {
                if (_poolObjects[i].Point == null)
                {
                    continue;
                }
                if (Point.Equals(_poolObjects[i].Point, point))
                {
                    return GetAndRemoveItem(i);
                }
            }

            // If no entry has that point, the first entry is handed out anyway. For example, a
            // request for (2,3) when the pool holds only (1,1) removes and returns (1,1).
            return GetAndRemoveItem(0);
        }

        /// <summary>
        /// A null point is never reported as present, and entries without a point are skipped.
        /// </summary>
        public bool HasPoint(Point point)
        {
            if (point == null)
            {
                return false;
            }
            for (int i = 0; i < _poolObjects.Count; i++)
            {
                if (_poolObjects[i].Point == null)
                {
                    continue;
                }
                if (Point.Equals(_poolObjects[i].Point, point))
                {
                    return true;
                }
            }
            return false;            
        }

        private GameObjectPosition GetAndRemoveItem(int index)
        {
            GameObjectPosition go = _poolObjects[index];
            _poolObjects.RemoveAt(index);
            return go;
        }

        public void Clear()
        {
            _poolObjects.Clear();
        }
        public int Count
        {
            get { return _poolObjects.Count; }
        }
        public List<GameObjectPosition> PoolList
        {
            // Live list: changes made through it affect the pool.
            get { return _poolObjects; }
        }
    }
}
