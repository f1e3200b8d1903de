/*
 * Maps layer numbers to at most one game object each and keeps one stash object outside the
 * layers. Lookups by index return null for a free layer, while the id and property searches return
 * the first match in dictionary enumeration order. Clone copies each layer object through its own
 * Clone but reuses the stash reference.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.field
{
    /// <summary>
    /// хранилище видимых игровых элеменов внутри одной ячейки
    /// </summary>
    internal class CellStorage : System.ICloneable
    {
        private Dictionary<int, GameObject> _layers;
        private GameObject _stashObject;

        public CellStorage()
        {
            _layers = new Dictionary<int, GameObject>();
        }

        public bool AddGameElement(GameObject gameElement, int index)
        {
            // An occupied layer is refused rather than overwritten, so a caller must remove the
            // old object first.
            if (IsBusyLayer(index))
                return false;

            Layers.Add(index, gameElement);
            return true;
        }

        public void AddToStash(GameObject gameObject)
        {
            // Overwrites any earlier stash object, since only one is held.
            _stashObject = gameObject;
        }

        public bool IsBusyLayer(int index)
        {
            return GetElementByIndex(index) != null;
        }

        public GameObject GetElementByIndex(int index)
        {
            if (Layers.ContainsKey(index))
                return Layers[index];

            return null;
        }

        public GameObject GetObjectByProperty(string propName)
        {
            foreach (var v in Layers)
            {
                if (v.Value.HasProperty(propName))
                    return v.Value;
            }
            return null;
        }

        public GameObject GetObjectById(string idItem)
        {
            foreach (var v in Layers)
            {
                if (v.Value.BaseProperties.Id.Equals(idItem))
                    return v.Value;
            }
            return null;
        }

        public bool RemoveElementByIndex(int index)
        {
            // Dictionary.Remove returns false when the layer held nothing.
            return Layers.Remove(index);
        }

        public bool HasLayer(int layer)
        {
            // Gives the same answer as Layers.ContainsKey(layer), found by a linear scan.
            foreach (var v in Layers)
            {
                if (v.Key == layer)
                    return true;
            }
            return false;
        }

        public void StashClear()
        {
            _stashObject = null;
        }

        public GameObject Stash
        {
            get{return _stashObject;}
        }

        public object Clone()
        {
            var obj = new CellStorage();
            GameObject go;
            foreach (var v in Layers)
            {
                go = v.Value;
                // The target storage starts empty, so no layer is busy and every add here
                // succeeds.
                obj.AddGameElement((GameObject)go.Clone(), v.Key);
            }
            // The stash is shared, not cloned: the original and the copy point at the same object.
            obj._stashObject = Stash;
            return obj;
        }

        internal Dictionary<int, GameObject> Layers
        {
            get{return _layers;}
        }
    }
}
