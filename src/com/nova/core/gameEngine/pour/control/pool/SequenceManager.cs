/*
 * Hands out game objects for refilling from two pools: a start pool filled from a comma-separated
 * id sequence, and a work pool filled while playing. GetGameObject drains the start pool first and
 * draws from the work pool only once the start pool is empty. Objects accepted into the work pool
 * are also tallied per color in GenerateColors, whose keys UpdateColors resets.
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

namespace com.nova.core.gameEngine.pour.control.pool
{
    class SequenceManager : IPrint
    {
        /// <summary>
        /// Start pool entries come from AddSequence and have no positions, so each request takes
        /// the next one in order.
        /// </summary>
        private PoolItems                   _poolItemsStart;
        private PoolItems                   _poolItemsWork;

        private List<string>                _colors;
        private Dictionary<string, int>     _genColors;

        public SequenceManager()
        {
            _poolItemsStart = new PoolItems();
            _poolItemsWork = new PoolItems();
            _genColors = new Dictionary<string, int>();
        }

        /// <summary>
        /// Colors in field
        /// </summary>
        /// <param name="colors"></param>
        public void UpdateColors(List<string> colors)
        {
            // Replaces the color list and resets every count to zero; colors not in the list lose
            // their entries, and a repeated color makes Add throw.
            _colors = colors;
            _genColors.Clear();
            for (int i = 0; i < colors.Count; i++)
            {
                _genColors.Add(colors[i], 0);
            }
        }

        public GameObjectPosition GetGameObject(Point point)
        {            
            if (_poolItemsStart.Count > 0)
            {
                return _poolItemsStart.GetGameObject(point);
            }
            return _poolItemsWork.GetGameObject(point);
        }

        public bool AddObjectToPool(GameObjectPosition gameObjectPosition)
        {               
            // Allows only one work-pool entry per point, so a second object for the same point is
            // refused and not counted. Entries with a null point are never refused.
            if (_poolItemsWork.HasPoint(gameObjectPosition.Point))
            {
                return false;
            }
            AddToColor(gameObjectPosition.GameObject);
            _poolItemsWork.AddObject(gameObjectPosition);
            return true;
        }

        private void AddToColor(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            // Objects for which GOPProxy gives no color are not counted.
            string color = GOPProxy.GetColorByObject(go);
            if (color == null)
            {
                return;
            }
            if (_genColors.ContainsKey(color))
            {
                _genColors[color]++;
            }
            else
            {
                // A color not yet in the table enters with 0, so the object that introduces it
                // isn't counted; later ones are.
                _genColors.Add(color, 0);
            }
        }

        public void ClearPoolWork()
        {
            _poolItemsWork.Clear();
        }
        public void ClearPoolStart()
        {
            _poolItemsStart.Clear();
        }

        public void AddSequence(string strSequence)
        {
            if (strSequence == null || strSequence == string.Empty)
            {
                return;
            }
            // Example: "x,y" queues two objects built from ids x and y, in that order, after any
            // already queued.
            string[] goIds = strSequence.Split(',');
            if (goIds.Length < 0)
            {
                return;
            }
            for (int i = 0; i < goIds.Length; i++)
            {
                // Ids are passed as split, so spaces after commas stay part of them.
                _poolItemsStart.AddObject(GameEngineManager.Instance.GameObjectBuilder.GetGameObject(goIds[i]), null);
            }
        }

        public List<string> ColorInField
        {
            get { return _colors; }
        }
        public Dictionary<string, int> GenerateColors
        {
            get { return _genColors; }
        }
        public PoolItems PoolWork
        {
            get { return _poolItemsWork; }
        }
        public string Print()
        {
            string result = string.Empty;
            // One line per color: the name GOIdentity gives for the "b"-prefixed id, then the
            // count.
            foreach(KeyValuePair<string, int> k in GenerateColors)
            {
                result += GOIdentity.GetNameById("b" + k.Key) + ": " + k.Value;
                result += "\n";
            }
            return result;
        }
    }
}
