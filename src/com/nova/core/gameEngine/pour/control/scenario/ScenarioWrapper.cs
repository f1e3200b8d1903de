/*
 * Init stores the scenario and move counts, builds one move boundary per stage, then selects the
 * current stage. GetFakeRoad, GetStageNum and Print derive their values from the same boundaries
 * and the current move count.
 */
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.utils.JSON;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    /// <summary>
    /// Places the current move count within the stages of a scenario, using move boundaries from
    /// Segment.Split.
    /// </summary>
    class ScenarioWrapper : IPrint
    {
        private LevelScenario   _levelScenario;
        /// <summary>
        /// One move boundary per stage, indexed like Stages; a stage is current when it is the
        /// first whose boundary lies below _curMove.
        /// </summary>
        private List<int>       _stagesByStep;
        
        private LevelStage      _curStage;

        private int             _moves;
        private int             _curMove;

        public ScenarioWrapper()
        {
        }

        public void Init(LevelScenario ls, int moves, int curMoves)
        {
            _levelScenario = ls;
            _moves = moves;
            _curMove = curMoves;
            // SetStages must run first, because InitCurStage reads the boundaries.
            SetStages();
            InitCurStage();
        }

        private void InitCurStage()
        {
            _curStage = null;
            // A move count of 0 selects the last stage.
            if (_curMove == 0)
            {
                _curStage = _levelScenario.Stages[_stagesByStep.Count - 1];
                return;
            }

            // Example: with boundaries [15, 8, 0], move 20 picks stage 0, move 10 picks stage 1
            // and move 5 picks stage 2. If no boundary is below _curMove, CurStage stays null.
            for (int i = 0; i < _stagesByStep.Count; i++)
            {
                if (_curMove > _stagesByStep[i])
                {
                    _curStage = _levelScenario.Stages[i];
                    return;
                }
            }

            _curStage = null;
        }

        /// <summary>
        /// Only Step values above zero are passed on. Split also gets the total moves and the
        /// stage count.
        /// </summary>
        private void SetStages()
        {
            List<int> steps = new List<int>();
            LevelStage ls;
            for (int i = 0; i < _levelScenario.Stages.Count; i++)
            {                
                ls = _levelScenario.Stages[i];
                if (ls.Step > 0)
                {                    
                    steps.Add(ls.Step);
                }
            }

            _stagesByStep = Segment.Split(_moves, _levelScenario.Stages.Count, steps);
        }

        public int GetFakeRoad()
        {
            // The stage is chosen as in InitCurStage, except that no match falls back to stage 0.
            int stage = 0;
            if (_curMove == 0)
            {
                stage = _stagesByStep.Count - 1;
            }
            else
            {
                for (int i = 0; i < _levelScenario.Stages.Count; i++)
                {
                    if (_curMove > _stagesByStep[i])
                    {
                        stage = i;
                        break;
                    }
                }
            }

            LevelStage ls = _levelScenario.Stages[stage];
            // Goals are the previous and current stage Targets, cast to int so any fractional part
            // is dropped; the first stage starts from goal 0.
            int lastGoal = stage == 0 ? 0 : (int)_levelScenario.Stages[stage - 1].Targets;
            int curGoal = (int)ls.Targets;                        
            int lastStep = _stagesByStep[stage];
            // The stage spans from the previous boundary (or _moves for the first stage) down to
            // its own boundary. For example, with 20 moves and boundaries [15, 8, 0], stage 1
            // spans 15 to 8.
            int curStep = stage == 0 ? _moves : _stagesByStep[stage - 1];
                        
            int stagePercent = Segment.Percent(lastGoal, curGoal, curStep, lastStep, _curMove);

            return stagePercent;
        }

        private int ProcessCurMoves(int moves)
        {
            return moves - 1;
        }
        
        /// <summary>
        /// Returns a 1-based stage number: move 0 gives the last stage, and -1 means no boundary is
        /// below _curMove.
        /// </summary>
        public int GetStageNum()
        {
             if (_curMove == 0)
            {
                return _stagesByStep.Count;
            }

            for (int i = 0; i < _stagesByStep.Count; i++)
            {
                if (_curMove > _stagesByStep[i])
                {                
                    return i + 1;
                }
            }
            return -1;
        }

        private int GetCurStep()
        {
            if (_curMove == 0)
            {
                return _stagesByStep[_levelScenario.Stages.Count - 1];
            }
            for (int i = 0; i < _levelScenario.Stages.Count; i++)
            {                
                // Finds the stage by matching Targets with CurStage, so stages with equal Targets
                // resolve to the first of them; a current stage is needed.
                if (_levelScenario.Stages[i].Targets == CurStage.Targets)
                {
                    return _stagesByStep[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// Debug text; it reads CurStage, so a current stage must exist.
        /// </summary>
        public string Print()
        {
            string outStr = string.Empty;
            outStr += "------ scenario ---------";
            outStr += "\n";
            outStr += "name: " + _levelScenario.Name;
            outStr += "\n";
            outStr += "road: " + GetFakeRoad();
            outStr += "\n";
            outStr += "stage: " + GetStageNum();
            outStr += "\n";
            outStr += "targets: " + CurStage.Targets + "%";
            outStr += "\n";
            outStr += "step: " + GetCurStep();
            outStr += "\n";
            return outStr;
        }

        public LevelStage CurStage
        {
            get { return _curStage; }
        }

        public string Name
        {
            get { return _levelScenario.Name; }
        }
    }
}
