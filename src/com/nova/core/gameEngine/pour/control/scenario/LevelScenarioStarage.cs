/*
 * Stores all known scenarios and the level map, and resolves which scenario applies to a level and
 * play number: the map gives a name, then the scenario with that name is looked up.
 */
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils;
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    class LevelScenarioStarage
    {
        private List<LevelScenario> _scenarioStorage;
        private LevelScenarioMap _map;

        public LevelScenarioStarage()
        {
            _scenarioStorage = new List<LevelScenario>();
        }

        /// <summary>
        /// AddMap must have run first. Returns null when no stored scenario has the mapped name.
        /// </summary>
        public LevelScenario GetLevelScenarioByStart(int level, int curPlay)
        {
            string type = _map.GetScenarioType(level.ToString(), curPlay);
            
            return GetLevelScenario(type);
        }

        public void AddScenario(CScenario scenario)
        {
            // Contract stages are converted one by one; LevelScenario keeps them sorted by Num.
            LevelScenario ls = new LevelScenario(scenario.name);
            for (int i = 0; i < scenario.stages.Count; i ++)
            {
                ls.AddStage(new LevelStage(scenario.stages[i].num, scenario.stages[i].targets, scenario.stages[i].combo, scenario.stages[i].step));
            }
            _scenarioStorage.Add(ls);
        }

        public void AddMap(CMap map)
        {
            // Replaces any earlier map.
            _map = new LevelScenarioMap(map.map);
        }

        private LevelScenario GetLevelScenario(string lsName)
        {
            // Linear search by name; with duplicate names, the first one added wins.
            for (int i = 0; i < _scenarioStorage.Count; i++)
            {
                if (_scenarioStorage[i].Name.Equals(lsName))
                {
                    return _scenarioStorage[i];
                }
            }
            return null;
        }
    }
}
