/*
 * Describes one kind of target as read from configuration: its id, a name, and the ids of the game
 * objects that count toward it. FlowCreateTargets only ever takes copies through CloneCollection,
 * so targets cannot change the shared config.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field.targets
{
    class TargetConfig
    {
        private string _idTarget;
        private string _name;
        private List<string> _collection;

        public TargetConfig(string idTarget,string name,List<string> collection)
        {
            _idTarget = idTarget;
            _name = name;
            _collection = collection;
        }

        /// <summary>
        /// Linear search with Equals; returns true when objectId matches any collection entry.
        /// </summary>
        public bool IsTarget(string objectId)
        {
            for (int i = 0; i < _collection.Count; i++)
            {
                if (_collection[i].Equals(objectId))
                {
                    return true;
                }
            }
            return false;
        }

        public string IdTarget
        {
            get
            {
                return _idTarget;
            }
        }

        public List<string> CloneCollection
        {
            get
            {
                List<string> result = new List<string>();
                for (int i = 0; i < _collection.Count;i++ )
                {
                    result.Add(_collection[i]);
                }
                return result;
            }
        }
    }
}
