/*
 * Shared store of objects that move by tact, split into two lists: whole composites and single
 * objects with their positions. A position counts as present if a stored composite on the same
 * layer covers its point, or if a stored single object has the same point, layer and id. Add
 * refuses such duplicates, Remove tries the composite list first and then the single list, and
 * Clear empties both, as FlowTactSearchInField does before a scan.
 */
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.individuals.tact
{
    public class MoveTactStorage
    {



        /// <summary>
        /// Composites taken from each part's Head; a composite gets one entry when its parts are
        /// already registered.
        /// </summary>
        private List<Composite> _moveComposite;
        /// <summary>
        /// Moving objects without a composite property, with the point where each was found.
        /// </summary>
        private List<GameObjectPosition> _moveObjects;

        private MoveTactStorage()
        {
            _moveComposite = new List<Composite>();
            _moveObjects = new List<GameObjectPosition>();
        }
        private static MoveTactStorage _instance = null;
        public static MoveTactStorage Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new MoveTactStorage();
                }
                return _instance;
            }
        }

        public bool Add(GameObjectPosition gameObjectPosition)
        {
            // Checked on the position's own layer. When the Head composite already holds this
            // point from an earlier cell, the second cell of that composite is refused here.
            if(HasObject(gameObjectPosition, gameObjectPosition.BP.Layer)) { return false; }
            GOPComposite gopComp = (GOPComposite)gameObjectPosition.GameObject.GetProperty("composite");
            if(gopComp != null)
            {
                // The Head composite is stored rather than the position, which relies on
                // CompositeStorage having set Head.
                _moveComposite.Add(gopComp.Head);
            }
            else
            {
                _moveObjects.Add(gameObjectPosition);
            }
            return true;
        }

        public bool Remove(GameObjectPosition gameObjectPosition, int layer)
        {
            // Nothing is removed unless HasObject finds the position on the given layer.
            if (!HasObject(gameObjectPosition, layer)) { return false; }
            // RemoveFromObjects removes from the composite list and RemoveFromComposite from the
            // single list, so composites are tried first.
            if (RemoveFromObjects(gameObjectPosition, layer)) { return true; }
            if (RemoveFromComposite(gameObjectPosition, layer)) { return true; }
            return false;
        }

        public void Clear()
        {
            _moveComposite.Clear();
            _moveObjects.Clear();
        }

        private bool HasObject(GameObjectPosition gameObjectPosition, int layer)
        {
            if (HasComposite(gameObjectPosition, layer)) { return true; }
            if (HasGameObjectObject(gameObjectPosition, layer)) { return true; }
            return false;
        }

        private bool HasComposite(GameObjectPosition gameObjectPosition, int layer)
        {
            for (int i = 0; i < _moveComposite.Count; i++)
            {
                if (_moveComposite[i].HasPart(gameObjectPosition.Point) && _moveComposite[i].Layer == layer)
                {
                    return true;
                }
            }
            return false;
        }

        private bool HasGameObjectObject(GameObjectPosition gameObjectPosition, int layer)
        {
            for (int i = 0; i < _moveObjects.Count; i++)
            {
                // Equals here is the static object.Equals: true for the same reference, false if
                // either side is null, otherwise the instance Equals.
                if (!Equals(gameObjectPosition.Point, _moveObjects[i].Point) || _moveObjects[i].BP.Layer != layer)
                {
                    continue;
                }
                if (!gameObjectPosition.BP.Id.Equals(_moveObjects[i].BP.Id)) { continue; }
                return true;
            }
            return false;
        }

        private bool RemoveFromObjects(GameObjectPosition gameObjectPosition, int layer)
        {
            for (int i = 0; i < _moveComposite.Count; i++)
            {
                // Removes the first composite on this layer that covers the point, so all cells of
                // that composite leave the storage together.
                if (_moveComposite[i].HasPart(gameObjectPosition.Point) && _moveComposite[i].Layer == layer)
                {
                    _moveComposite.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        private bool RemoveFromComposite(GameObjectPosition gameObjectPosition, int layer)
        {
            for (int i = 0; i < _moveObjects.Count; i++)
            {
                if (!Equals(gameObjectPosition.Point, _moveObjects[i].Point))
                {
                    continue;
                }
                if (!gameObjectPosition.BP.Id.Equals(_moveObjects[i].BP.Id)) { continue; }
                // The layer argument is compared with the passed position's own layer, not with
                // the stored entry's layer.
                if (gameObjectPosition.BP.Layer != layer) { continue; }
                _moveObjects.RemoveAt(i);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Live list of moving composites, so changes callers make to it change the storage.
        /// </summary>
        public List<Composite> composite
        {
            get { return _moveComposite; }
        }



    }
}
