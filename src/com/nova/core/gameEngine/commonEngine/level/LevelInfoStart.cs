/*
 * Start-of-level summary pairing the level targets with the score list. The scores are copied into
 * a new list, so later changes to the caller's list do not show here.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.@field.targets;

namespace com.nova.core.gameEngine.commonEngine.level
{
    public class LevelInfoStart
    {
        private LevelTargets _levelTargets;
        private List<int> _scores;
        public LevelInfoStart(LevelTargets targets, List<int> scores)
        {
            _levelTargets = targets;
            _scores = new List<int>();
            for (int i = 0; i < scores.Count; i++)
            {
                _scores.Add(scores[i]);
            }
        }

        #region member of class

        public LevelTargets Targets
        {
            get { return _levelTargets; }
        }
        public List<int> Scores
        {
            get { return _scores; }
        }

        #endregion
    }
}
