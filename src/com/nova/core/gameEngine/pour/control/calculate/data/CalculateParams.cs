/*
 * Gathers the inputs for one generation decision and sets Mode from them. Work must run before
 * Mode or Print are read. It sets up the ScenarioWrapper with the current level scenario and the
 * move counts, copies the road percent, takes the fake road from the wrapper, counts combos on the
 * field against the current stage's quota, and then calls SetMode. SetMode returns 1 straight away
 * once the field holds at least the stage's combos; otherwise it compares the remaining-target
 * percent with the fake road within a band of plus or minus _diff. Print joins the scenario,
 * target and move text.
 */
using System;

using UnityEngine;

using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.scenario;

using com.nova.core.debug;


namespace com.nova.core.gameEngine.pour.control.calculate.data
{
    /// <summary>
    /// summarizes all the parameters for calculating the generation
    /// </summary>
    class CalculateParams:IPrint
    {
        //generate params
        GameData _gameData;
        /// <summary>
        /// Copied from GameData.RoadPercent in Work.
        /// </summary>
        double _road;      // Must be equal to what at this moment on level
        /// <summary>
        /// Set from the scenario wrapper in Work, or worked out from _road and DebugSettings ratios
        /// in CheckStageDebug.
        /// </summary>
        double _roadFake;

        /// <summary>
        /// Half-width of the normal band in SetMode; Work sets it to 1.
        /// </summary>
        double _diff;
        int _comboField;
        /// <summary>
        /// Combos on the field minus the stage's Combo quota; any value of 0 or more makes SetMode
        /// pick 1.
        /// </summary>
        int _comboDiff;
        int _stage;//1 start. 2 middle. 3 finish
        int _start;
        int _finish;
        int _mode;
        ScenarioWrapper _sw;

        string strDebugTargets;
        /// <summary>
        /// Remaining-target percent, rounded; TargetPeecent sets it as a side effect.
        /// </summary>
        public int percentTarget;

        /// <summary>
        /// Holds 1 when the combo quota is met, and otherwise a COMMON_STATUS value from the last
        /// Work.
        /// </summary>
        public int Mode
        {
            get
            {
                return _mode;
            }
        }


        /// <summary>
        /// True only for the scenario names "wh" and "ws".
        /// </summary>
        public bool IsHelp
        {
            get
            {
                if(_sw.Name=="wh" || _sw.Name == "ws")
                {
                    return true;
                }
                return false;
               
            }
        }

        public ScenarioWrapper Scenario
        {
            get
            {
                return _sw;
            }
        }

        public CalculateParams()
        {
            _sw = new ScenarioWrapper();           
        }


        public void Work(GameData gd)
        {
            // Init must come first, because GetFakeRoad and CurStage read the wrapper state it
            // sets.
            _sw.Init(LevelScenarioWork.Instance.CurLevelScenario,gd.movesStart,gd.CurrMoves);
            _gameData = gd;

            _road = _gameData.RoadPercent;//what must be on level at this moment
          
            _diff = 1;
            _roadFake = _sw.GetFakeRoad();

            // This order matters: CalculateCombo sets _comboDiff, which SetMode checks first.
            CalculateCombo();
            SetMode();
        }



        void CheckStageDebug()
        {

            // Example: movesStart 20 with a start ratio of 0.2 gives _start 4, so stage 1 applies
            // while CurrMoves is above 16.
            _start = (int)Math.Round(_gameData.movesStart * DebugSettings.Instance.Stages.start);
            _finish = (int)Math.Round(_gameData.movesStart * DebugSettings.Instance.Stages.finish);  
            
            _roadFake = _road * DebugSettings.Instance.RatioLevelType;


            // Stage 1 has priority; stage 3 applies below _finish, and everything in between is
            // stage 2, each with its own diff and road ratio.
            if (_gameData.CurrMoves > _gameData.movesStart - _start)
            {
                //start
                _stage = 1;
                _diff = 1d * DebugSettings.Instance.Stages.startDiff;
                _roadFake *= DebugSettings.Instance.Stages.startRoad;                                  
            }
            else if (_gameData.CurrMoves < _finish)
            {
                _stage = 3;               
                _diff = 1d * DebugSettings.Instance.Stages.finishDiff;
                _roadFake *= DebugSettings.Instance.Stages.finishRoad;
            }
            else
            {
                _stage = 2;
                _diff = 1d * DebugSettings.Instance.RatioDiff;
                _roadFake *= DebugSettings.Instance.RatioRoad;
            }
        }

        void SetRatio()
        {
           
        }
        void CalculateCombo()
        {
           
            // Reset on each call so that counts do not pile up across pours.
            _comboField = 0;
            string str;
            for (int i = 0; i < _gameData._fieldLevel.Field.Width; i++)
            {
                for (int j = 0; j < _gameData._fieldLevel.Field.Height; j++)
                {
                    str = _gameData._fieldLevel.Field.GetCell(i, j).GetMainElement().BaseProperties.Name;
                    if (com.nova.core.gameEngine.match.swap.swapCombo.ComboType.IsCombo(str))
                    {
                        _comboField++;
                    }
                }
            }

            LevelStage stage = _sw.CurStage;
            // Example: 3 combos on the field against a stage quota of 2 gives 1, so Mode becomes
            // 1.
            _comboDiff = _comboField - stage.Combo;
        }

        void SetMode()
        {
            double percentTarget = (100 - _gameData._fieldLevel.Targets.Percent);

           percentTarget = TargetPeecent();

            //combo overs all
            if (_comboDiff >= 0)
            {
                // This value equals COMMON_STATUS_HITCH, so a met combo quota has the same result
                // as a hitch.
                _mode= 1;
                return;
            }

           
            // Example: percentTarget 70 with _roadFake 60 gives 10, above _diff 1, so the result
            // is a hitch; 55 gives -5, so generation is forced.
            double status = percentTarget - _roadFake;
            
            if (status < (-_diff))
            {
                _mode= Rating.COMMON_STATUS_FORCE;
            }
            else if (status > _diff)
            {
                _mode=  Rating.COMMON_STATUS_HITCH;

            }
            else
            {
                _mode= Rating.COMMON_STATUS_NORMAL;

            }

           
        }
        double TargetPeecent()
        {
            double per;

            // For "tsr" and "tsrm" targets the percent comes from substrate: 6 root targets out of
            // 24 at the start gives 25, which then becomes 75.
            if (_gameData._fieldLevel.Targets.TypeTarget == "tsr" || _gameData._fieldLevel.Targets.TypeTarget == "tsrm")
            {
                int cubSubstrate = _gameData._fieldLevel.Field.CountRootTargets();
                per = 100d * cubSubstrate / _gameData._fieldLevel.Field.countStartSubstrate;
                strDebugTargets = "sub: " + cubSubstrate + "/" + _gameData._fieldLevel.Field.countStartSubstrate;
            }
            else
            {
                per = _gameData._fieldLevel.Targets.Percent;
                strDebugTargets = _gameData._fieldLevel.Targets.Print();
            }

            per = 100 - per;

             // The public field gets the rounded value, while the caller gets the unrounded one.
             percentTarget = (int)Math.Round(per);

            strDebugTargets += "\n";
            strDebugTargets += ( per) + "%";

            strDebugTargets += "\n";
            return per;

        }
        #region IPrint
        /// <summary>
        /// Reads _gameData and the wrapper, so it needs an earlier Work call; otherwise _gameData
        /// is still null.
        /// </summary>
        public string Print()
        {
            string str = string.Empty;
            str += "play: " + LevelScenarioWork.Instance.CurLevel + ":" + LevelScenarioWork.Instance.CurPlay;
            str += "\n";
            // Shows the part of the road still ahead: a RoadPercent of 25 prints as 75%.
            str += "Road: "+ (100 - _road) + "%";
            str += "\n";
            str += "combo: " + _comboField;

            str += "\n";
            str += _sw.Print();
            str += strDebugTargets;

            str += _gameData.Print();

            return str;
        }

        #endregion
    }
}
