/*
 * One field cell holding at most one game object per layer through a CellStorage, with layer 5
 * treated as the main element and a separate one-object stash. An added element goes on the layer
 * named in its base properties and fails if that layer is taken, so replacing the main element
 * first removes layer 5. Destroying the main element puts a new element with id e in its place,
 * while soft destruction and other layers simply leave the layer empty.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.field
{
    public class Cell : System.ICloneable
    {
        private CellStorage _cellStorage;
        public Cell()
        {
            _cellStorage = new CellStorage();
        }

        public bool AddElement(GameObject gameObject)
        {
            // Returns false with no change when the object's layer is already occupied.
            return _cellStorage.AddGameElement(gameObject, gameObject.BaseProperties.Layer);
        }

        public bool AddElement(string elementId)
        {
            // Builds a new object by id through the builder; the layer then comes from that
            // object's own properties.
            var element = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(elementId);
            return AddElement(element);
        }

        public GameObject GetMainElement()
        {
            // Null when layer 5 is empty.
            return _cellStorage.GetElementByIndex(5);
        }

        public GameObject GetObjectByLayer(int layer)
        {
            return _cellStorage.GetElementByIndex(layer);
        }

        public bool ChangeMainElement(string elementId)
        {
            // If layer 5 was already empty, nothing is added and false is returned. The
            // replacement lands on the layer named by its own properties, so it becomes the main
            // element only when that layer is 5.
            var r = _cellStorage.RemoveElementByIndex(5);
            if (!r)
                return false;
            r = AddElement(elementId);
            return r;
        }

        public bool ChangeMainElement(GameObject gameObject)
        {
            var r = _cellStorage.RemoveElementByIndex(5);
            if (!r)
                return false;
            r = AddElement(gameObject);
            return r;
        }

        private bool RemoveMainElement()
        {
            bool result = _cellStorage.RemoveElementByIndex(5);
            if (!result)
                return result;
            // Refills layer 5 with a fresh e element, so the cell keeps a main element and IsEmpty
            // reports true.
            result = AddElement("e");
            return result;
        }

        public void AddToStash(GameObject gameObject)
        {
            _cellStorage.AddToStash(gameObject);
        }

        public void StashClear()
        {
            _cellStorage.StashClear();
        }

        public GameObject Stash
        {
            get
            {
                return _cellStorage.Stash;
            }
        }

        public bool DestructElementSoft(GameObject gameObject)
        {
            // Removes whatever sits on the object's layer, which need not be this object, and puts
            // nothing back.
            return _cellStorage.RemoveElementByIndex(gameObject.BaseProperties.Layer);
        }

        public bool DestructElement(int index=5)
        {
            // The default index 5 goes through RemoveMainElement and its e refill; any other index
            // only removes.
            if (index == 5)
                return RemoveMainElement();
            return _cellStorage.RemoveElementByIndex(index);
        }

        public bool HasLayerInCell(int layer)
        {
            return _cellStorage.HasLayer(layer);
        }

        public GameObject GetObjectByProperty(string propName)
        {
            return _cellStorage.GetObjectByProperty(propName);
        }

        public GameObject GetObjectById(string idItem)
        {
            return _cellStorage.GetObjectById(idItem);
        }

        public bool IsEmpty
        {
            get
            {
                // Requires a main element on layer 5: with none, GetElementByIndex gives null and
                // reading its properties throws.
                return _cellStorage.GetElementByIndex(5).BaseProperties.Id == "e";
            }
        }

        public bool IsDestructEmpty
        {
            get
            {
                // Uses exactly the same test as IsEmpty.
                return _cellStorage.GetElementByIndex(5).BaseProperties.Id == "e";
            }
        }

        public Dictionary<int, GameObject> Layers
        {
            get
            {
                return _cellStorage.Layers;
            }
        }

        public string Print()
        {
            var str = string.Empty;
            // Joins each layer's Print with commas in dictionary enumeration order, so two layers
            // give "a,b" with no trailing comma.
            var count = Layers.Count;

            foreach (var v in Layers)
            {
                str += v.Value.Print();
                count--;
                if (count > 0)
                    str += ",";
            }

            return str;
        }

        public object Clone()
        {
            var obj = new Cell();
            // Replaces the fresh storage with a copy whose layer objects are cloned; see
            // CellStorage.Clone for how the stash is handled.
            obj._cellStorage = (CellStorage) _cellStorage.Clone();
            return obj;
        }
    }
}
