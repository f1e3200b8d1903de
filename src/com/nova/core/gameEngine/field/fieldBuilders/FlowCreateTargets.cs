/*
 * Builds a level's LevelTargets from its contract. Each id/count pair in the levelTargets, cM, lC
 * and lockerConditions dictionaries becomes a Target, as do the "tpd" entry of lE and a positive
 * g. Each target's object-id collection is copied from the config registered in
 * TargetConfigStorage, so the configs must be loaded first. The targets are then numbered from 1
 * in the order they were added.
 */
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.field.targets;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FlowCreateTargets
    {
        private Dictionary<string, int> _search;
        private LevelContract _levelContract;
        private LevelTargets _levelTargets;
    
        public FlowCreateTargets(LevelContract levelContract)
        {
            _levelContract = levelContract;
            _search = new Dictionary<string, int>();
            _levelTargets = new LevelTargets();
        }

        public LevelTargets Create()
        {
            Work();
            return _levelTargets;
        }

        private void Work()
        {
            SearchTargets();
            SetIndex();
        }

        private void SearchTargets()
        { 
            // Sources are added in this fixed order, which decides the indexes that SetIndex
            // assigns.
            if(_levelContract.levelTargets!=null)
            {
                Simple(_levelContract.levelTargets);
            }

            if(_levelContract.cM!=null)
            {
                Simple(_levelContract.cM);
            }

            if (_levelContract.lC != null)
            {
                Simple(_levelContract.lC);
            }

            if (_levelContract.lockerConditions != null)
            {
                Simple(_levelContract.lockerConditions);
            }

            if (_levelContract.lE != null)
            {
                foreach(KeyValuePair<string,List<int>> kv in _levelContract.lE)
                {
                    string idTarget = kv.Key;
                    Dictionary<string, int> target = new Dictionary<string, int>();
                    // Only the "tpd" key is read. Each number in its list becomes a target with
                    // count 1; for example, [1,3] gives "tpd1" and "tpd3", matching
                    // TargetType.DROP_n. A repeated number makes Dictionary.Add throw.
                    if (idTarget == "tpd")
                    {
                        List<int> lcol = kv.Value;

                        for (int i = 0; i < lcol.Count; i++)
                        {
                            target.Add(idTarget + lcol[i], 1);
                        }
                        Simple(target);
                    }
                }
            }

            // g is a plain count, so it yields at most one target, with id "g".
            if(_levelContract.g > 0)
            {
                Target t = null;

                t = new Target("g", _levelContract.g);
                TargetConfig config = TargetConfigStorage.Instance.GetTargetConfig("g");
                t.InitCollection(config.CloneCollection);
                _levelTargets.AddTarget(t);
            }
        }

        private void Simple(Dictionary<string, int> tar)
        {
            Target t=null;
            foreach(KeyValuePair<string,int> kv in tar)
            {
                t = new Target(kv.Key, kv.Value);
                // An unregistered id gives a null config, and reading CloneCollection on it
                // throws. Each target gets its own copied collection.
                TargetConfig config = TargetConfigStorage.Instance.GetTargetConfig(kv.Key);
                t.InitCollection(config.CloneCollection);
                _levelTargets.AddTarget(t);
            }
        }

        private void SetIndex()
        {
            // Indexes start at 1, so 0 remains the index of a target that was never numbered.
            for(int i=0;i<_levelTargets.Targets.Count;i++)
            {
                _levelTargets.Targets[i].UpdateIndex(i + 1);
            }
        }
    }
}
