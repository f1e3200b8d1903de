using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.scenario;
using com.nova.core.utils;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.utils.JSON;

namespace com.nova.core.gameEngine.pour.control.scenario
{
    /// <summary>
    /// One stage of a scenario. Num orders the stages. LevelScenario compares Targets with the
    /// fraction of targets left. Step values above zero are passed to Segment.Split as explicit
    /// boundaries.
    /// </summary>
    class LevelStage
    {
        private int     _num;
        private double  _targets;
        private int     _combo;
        private int     _step;

        public LevelStage(int num, double targets, int combo, int step)
        {
            _num = num;
            _targets = targets;
            _combo = combo;
            _step = step;
        }
        

        public double Targets
        {
            get { return _targets; }
        }
        public int Combo
        {
            get { return _combo; }
        }
        public int Step
        {
            get { return _step; }
        }
        public int Num
        {
            get { return _num; }
        }
    }
}
