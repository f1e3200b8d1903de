/*
 * Tracks the level being played, how many times each level has been finished, and which scenario
 * the current play uses. Play picks the scenario from the play count and flags a repeat of the
 * same level after a WH or WS scenario. EndGame, which counts once per Play, bumps the count and
 * saves the whole history as text that InitLevelHistory reads back. One shared instance is used
 * through Instance.
 */
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils;
using System;
using System.Collections.Generic;
using com.nova.core.dataContract.gameEngine.level;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    class LevelScenarioWork
    {
        /// <summary>
        /// These are compared with scenario Name values; DF matches the name LevelScenarioMap falls
        /// back to for unknown levels.
        /// </summary>
        static public readonly string WH = "wh";
        static public readonly string WS = "ws";
        static public readonly string LS = "ls";
        static public readonly string LH = "lh";
        static public readonly string DF = "df";

        static private LevelScenarioWork _instance;

        private LevelScenario _curScenario;

        /// <summary>
        /// Maps each level to its number of finished games, as counted by EndGame or loaded by
        /// InitLevelHistory.
        /// </summary>
        private Dictionary<int, int> _playHistory;

        private int _curLevel;
        private bool _isProcessGame;
        private LevelScenarioStarage _lss;

        /// <summary>
        /// Public counter, reset to 0 on each Play.
        /// </summary>
        public int CountCombo;
        private int _lastLevel;
        private string _lastScen;
        /// <summary>
        /// True while the current play repeats the previous play's level and that play used WH or
        /// WS.
        /// </summary>
        private bool _isHHWWW;

        private LevelScenarioWork()
        {
            _lss = new LevelScenarioStarage();
            _playHistory = new Dictionary<int, int>();
        }

        static public LevelScenarioWork Instance
        { 
            get
            {
                 if (_instance == null)
                {
                    _instance = new LevelScenarioWork();
                }
                 return _instance;
            }
        }

        public void Play(string level) 
        {
            int lvl = 0;
            // All non-numeric level ids are tracked as level -1.
            bool isParsed = Int32.TryParse(level, out lvl);
            if (!isParsed)
            {
                lvl = -1;
            }
            _curLevel = lvl;
            // The play number is finished games plus one, so 2 finished plays of a level make this
            // the third.
            int plays = 0;
            if (_playHistory.ContainsKey(lvl))
            {
                plays = _playHistory[lvl] + 1;
            }
            else
            {
                plays = 1;
            }

            _isHHWWW = false;
            // _curScenario is null only before the first Play, so the repeat check needs an
            // earlier play.
            if (_curScenario != null)
            {
                if (_lastLevel == _curLevel)
                {                                        
                    if (_lastScen.Equals(WH) || _lastScen.Equals(WS))
                    {
                        _isHHWWW = true;
                    }
                }
            }

            CountCombo = 0;
            // A scenario must be found here, because its Name is read next.
            _curScenario = _lss.GetLevelScenarioByStart(_curLevel, plays);
            _lastScen = _curScenario.Name;
            _lastLevel = _curLevel;
            _isProcessGame = true;
        }

        public void AddScenario(CScenario scenario)
        {
            _lss.AddScenario(scenario);            
        }

        public void AddMap(CMap map)
        {
            _lss.AddMap(map);
        }

        public void EndGame()
        {
            // Only counts a game started by Play and not yet ended, so a second EndGame call does
            // nothing.
            if (!_isProcessGame)
            {
                return;
            }
            if (_playHistory.ContainsKey(_curLevel))
            {
                _playHistory[_curLevel] ++;
            }
            else
            {
                _playHistory.Add(_curLevel, 1);
            }

            // Writes "level,count" pairs joined by ";" in dictionary enumeration order, so {3:2,
            // 5:1} gives "3,2;5,1", the format InitLevelHistory reads.
            string outHistory = string.Empty;
            string cur = string.Empty;
            int count = _playHistory.Count;
            foreach(KeyValuePair<int, int> kv in _playHistory)
            {
                cur = kv.Key + ","  + kv.Value;                
                outHistory += cur;
                count--;
                if (count > 0)
                {
                    outHistory += ";";
                }
            }
            GameEngineManager.Instance.SaveData("scenario", outHistory);
            _isProcessGame = false;
        }

        public void InitLevelHistory(string history)
        {
            if (history == null || history == string.Empty)
                return;
            // Entries without a comma are skipped. Non-numeric parts make Int32.Parse throw, and a
            // level already in the history makes Add throw.
            string[] levels = history.Split(';');
            string[] playLvl = null;
            for (int i = 0; i < levels.Length; i ++)
            {
                playLvl = levels[i].Split(',');
                if (playLvl.Length > 1)
                    _playHistory.Add(Int32.Parse(playLvl[0]), Int32.Parse(playLvl[1]));
            }
        }

        public int GetCountPlay(int level)
        {
            int plays = 0;
            if (_playHistory.ContainsKey(level))
            {
                plays = _playHistory[level];
            }
            else
            {
                plays = 0;
            }
            return plays;
        }

        public string GetScenarioName(int level, int countPlay)
        {
            // Counts below 1 are treated as the first play.
            if (countPlay <= 0)
            {
                countPlay = 1;
            }            
            // While the repeat flag from the last Play is set, "hrdw" is returned for any level
            // and count.
            if (_isHHWWW)
            {
                return "hrdw";
            }
            return _lss.GetLevelScenarioByStart(level, countPlay).Name;
        }

        public LevelScenario CurLevelScenario
        {
            get { return _curScenario; }
        }

        public int CurLevel
        {
            get { return _curLevel; }
        }
        public int CurPlay
        {
            // Uses the same formula as Play, finished games of the current level plus one, so
            // after EndGame it already points at the next play.
            get
            {
                int plays = 0;
                if (_playHistory.ContainsKey(_curLevel))
                {
                    plays = _playHistory[_curLevel] + 1;
                }
                else
                {
                    plays = 1;
                }
                return plays;
            }
        }

        public bool IsHHWWW
        {
            get { return _isHHWWW; }
        }
    }
}
