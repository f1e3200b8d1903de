/*
 * Shared list of covered packs found on the field. AddPack refuses the same pack instance and any
 * pack whose composite id is already stored. A covered composite spanning several cells is
 * therefore kept as one pack, taken from the first cell scanned. RemoveCevered also drops the
 * composite from CompositeStorage.
 */
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.gameObjects.individuals.covered
{
    class CoveredStorage
    {
        private List<CoveredPack> _coverObjects;

        private CoveredStorage()
        {
            _coverObjects = new List<CoveredPack>();
        }
        
        private static CoveredStorage _instance = null;
        public static CoveredStorage Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new CoveredStorage();
                }
                return _instance;
            }
        }


        public bool AddPack(CoveredPack coveredPack)
        {
            if(HasPack(coveredPack)) { return false; }
            _coverObjects.Add(coveredPack);
            return true;
        }
        /// <summary>
        /// Remove covered object on field
        /// </summary>
        /// <param name="index">index in storage</param>
        public bool RemoveCevered(int index)
        {
            // index must be within CoveredObjects. Only a composite pack is removed, from both
            // storages, and true is returned either way.
            CoveredPack cp = CoveredObjects[index];
            if (cp.IsComposite)
            {
                CompositeStorage.Instance.RemoveComposite(cp.Composite);
                CoveredObjects.RemoveAt(index);
                return true;
            }
            return true;
        }

        public void Clear()
        {
            _coverObjects.Clear();
            
        }


        private bool HasPack(CoveredPack coveredPack)
        {
            for (int i = 0; i < _coverObjects.Count; i++)
            {
                // CoveredPack does not override Equals, so this is a reference comparison.
                if (_coverObjects[i].Equals(coveredPack))
                {
                    return true;
                }
            }
            return IsCompositeByPack(coveredPack);
        }

        private bool IsCompositeByPack(CoveredPack coverPack)
        {
            if (coverPack.Composite == null) { return false; }
            for (int i = 0; i < _coverObjects.Count; i++)
            {
                if (_coverObjects[i].Composite == null) { continue; }
                if(!coverPack.Composite.IdComposite.Equals(_coverObjects[i].Composite.IdComposite)) { continue; }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Live list; FlowSearchDestructCovered removes from it while iterating by index.
        /// </summary>
        public List<CoveredPack> CoveredObjects {
            get { return _coverObjects; }
        }
    }
}
