/*
 * Maps a level id to a comma-separated list of scenario names, one for each play of that level.
 */
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils.JSON;
using com.nova.core.utils;
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    class LevelScenarioMap
    {        
        private Dictionary<string, string> _map;

        public LevelScenarioMap(Dictionary<string, string> initMap)
        {
            _map = initMap;
        }

        public string GetScenarioType(string level, int playNum)
        {
            // Levels missing from the map use "df".
            if (!_map.ContainsKey(level))
            {
                return "df";
            }
            string valueMapScenario = _map[level];
            string[] result = valueMapScenario.Split(',');

            // playNum is 1-based, and plays past the end of the list reuse the last name. For
            // "ws,ls,df", play 2 gives "ls" and play 5 gives "df".
            playNum--;
            if (result.Length > playNum)
            {
                return result[playNum];
            }

            return result[result.Length - 1];
        }
    }
}
