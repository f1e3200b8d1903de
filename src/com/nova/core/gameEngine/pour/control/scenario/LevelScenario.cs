/*
 * Holds a named scenario as a list of stages kept sorted by Num. Callers pass a percentage on a
 * 0–100 scale, which is turned into 1 - p/100 and compared with each stage's Targets. The result
 * picks either the current stage or its 1-based number.
 */
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.utils;
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    class LevelScenario 
    {
        private string          _name;
        private List<LevelStage> _stages;

        public LevelScenario(string name)
        {            
            _stages = new List<LevelStage>();
            _name = name;
        }

        public void AddStage(LevelStage lStage)
        {
            _stages.Add(lStage);
            // Re-sorting after every add keeps the order right whatever order stages arrive in.
            // List.Sort is not stable, so stages with equal Num may change places.
            StageSort();
        }

        private void StageSort()
        {
            _stages.Sort
                (
                    delegate(LevelStage ls1, LevelStage ls2) 
                    {
                        if (ls1.Num > ls2.Num)
                            return 1;
                        if (ls1.Num < ls2.Num)
                            return -1;
                        
                        return 0;
                    }
                );
        }


        /// <summary>
        /// Example: with stage Targets 0.5 and 0.8, curTargets 30 becomes 0.7, so the second stage
        /// is chosen; 60 becomes 0.4, which picks the first. With no larger Targets, the last stage
        /// is returned, so at least one stage must exist.
        /// </summary>
        public LevelStage GetStageByTarget(double curTargets)
        {
            curTargets = ConvertCurTarget(curTargets);
            for (int i = 0; i < _stages.Count; i++)
            {
                if (_stages[i].Targets > curTargets)
                {
                    return _stages[i];
                }
            }
            return _stages[_stages.Count - 1];
        }

        public int GetStageNumByTarget(double curTargets)
        {
            curTargets = ConvertCurTarget(curTargets);
            for (int i = 0; i < _stages.Count; i++)
            {
                if (_stages[i].Targets > curTargets)
                {
                    return i + 1;
                }
            }
            // Returns -1 when no stage's Targets exceeds the converted value, unlike
            // GetStageByTarget, which falls back to the last stage.
            return -1;
        }

        private double ConvertCurTarget(double curTarget)
        {                                                
            // For example, 25 becomes 0.75.
            double left = curTarget / 100;
            return 1 - left;

        }

        public bool HasStages
        {
            get { return _stages.Count > 0; }
        }

        public string Name
        {
            get { return _name; }
        }
        public List<LevelStage> Stages
        {
            get { return _stages; }
        }
    }
}
