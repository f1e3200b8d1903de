/*
 * Process-wide registry of TargetConfig objects keyed by target id, created on the first access to
 * Instance. FlowReadTargetConfig fills it, and FlowCreateTargets looks configs up while building a
 * level's targets.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field.targets
{
    class TargetConfigStorage
    {

        private List<TargetConfig> _configs;

        private TargetConfigStorage()
        {
            _configs = new List<TargetConfig>();
        }

        private static TargetConfigStorage _instance = null;
        public static TargetConfigStorage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TargetConfigStorage();
                }

                return _instance;
            }
        }

        internal bool AddConfig(TargetConfig targetConfig)
        {
            // Ids are unique: a second config with the same id is rejected with false, and the
            // first one stays.
            TargetConfig tr = GetTargetConfig(targetConfig.IdTarget);
            if (tr != null) return false;

            _configs.Add(targetConfig);

            return true;
        }  

        internal TargetConfig GetTargetConfig(string targetId)
        {
            for(int i=0;i<_configs.Count;i++)
            {
                if (_configs[i].IdTarget.Equals(targetId))
                {
                    return _configs[i];
                }
            }

            // Returns null when no config has this id, so callers that dereference the result need
            // the id to be registered first.
            return null;
        }

    }
}
