/*
 * Keeps one shared registry of the composites found on the field. Each part with a composite
 * property is matched to an existing composite by object id and shape number. If there is no
 * match, a new composite is started with an id from a counter that begins at 1, and the part's
 * point is then added. Clear empties the registry and restarts the counter, which
 * FlowSearchCompositeInField does before each full scan.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.gameObjects.individuals.composite
{
    class CompositeStorage
    {
        /// <summary>
        /// Next id to hand out; ids are unique only until Clear resets the counter.
        /// </summary>
        private int _objectsId;
        private List<Composite> _compositeObjects;

        private CompositeStorage()
        {
            _objectsId = 1;
            _compositeObjects = new List<Composite>();
        }
        private static CompositeStorage _instance = null;
        /// <summary>
        /// Created on first access and shared by all callers afterwards.
        /// </summary>
        public static CompositeStorage Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new CompositeStorage();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Adding one part of game object
        /// Composite sets ID
        /// </summary>
        /// <param name="gop">Game object and its position</param>
        /// <returns>is added</returns>
        public bool AddOnePart(GameObjectPosition gop)
        {
            // The object must carry a composite property; FlowSearchCompositeInField passes only
            // such objects.
            GOPComposite gopc = (GOPComposite)gop.GameObject.GetProperty("composite");
            // The match uses object id and shape number only, not whether the points are adjacent.
            Composite comp = GetCompositeByPart(gop);
            if(comp == null)
            {
                comp = new Composite(_objectsId, gopc.ItemId, gop.BP.Id, gop.BP.Layer);
                _objectsId++;
                _compositeObjects.Add(comp);
                // A composite is flagged movable when the part that creates it has a moveTact
                // property; parts that join later do not change the flag.
                if(GOPProxy.GetGOPMoveTact(gop.GameObject) != null) { comp.InitMovable(); }
            }
            // Every part, whether it starts the composite or joins it, is given the composite
            // through InitHeadComposite.
            gopc.InitHeadComposite(comp);
            // False when this point was already registered for the composite.
            return comp.AddPart(gop.Point);
        }

        /// <summary>
        /// Remove composite
        /// </summary>
        public bool RemoveComposite(Composite rem)
        {
            for (int i = 0; i < _compositeObjects.Count; i++)
            {
                if(_compositeObjects[i].IdComposite.Equals(rem.IdComposite))
                {
                    _compositeObjects.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            _objectsId = 1;
            _compositeObjects.Clear();
        }



        private Composite GetCompositeByPart(GameObjectPosition gop)
        {
            GOPComposite item = (GOPComposite)gop.GameObject.GetProperty("composite");
            for (int i = 0; i < _compositeObjects.Count; i++)
            {
                if(!_compositeObjects[i].IdObject.Equals(gop.GameObject.BaseProperties.Id)) { continue; }
                if (!_compositeObjects[i].NumIter.Equals(item.ItemId)) { continue; }
                return _compositeObjects[i];
            }

            return null;
        }
    }
}
