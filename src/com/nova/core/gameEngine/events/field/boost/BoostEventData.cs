/*
 * Data for a booster-use event, named with the useBoost constant. It carries the booster type and
 * the level targets, along with the initial result and any further results added through the
 * group.
 */
using com.nova.core.utils.JSON;
using com.nova.core.gameEngine.@field.targets;

namespace com.nova.core.gameEngine.events.@field.boost
{
    public class BoostEventData : FieldEventDataGroup
    {
        private string _boostType;
        private LevelTargets _levelTargets;
        public BoostEventData(Result result, string boostType, LevelTargets levelTargets) : base(FieldEventName.USE_BOOST, result)
        {
            _boostType = boostType;
            _levelTargets = levelTargets;
        }

        #region member of class

        public LevelTargets LevelTargets
        {
            get { return _levelTargets; }
        }
        public string BoostType
        {
            get { return _boostType; }
        }

        #endregion
    }
}
