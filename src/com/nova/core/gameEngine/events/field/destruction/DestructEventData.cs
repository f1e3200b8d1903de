using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.@field.destruction
{
    /// <summary>
    /// DESTRUCTION event that carries the level targets along with its results.
    /// </summary>
    public class DestructEventData : FieldEventDataGroup 
    {
        private LevelTargets _levelTargets;
        
        public DestructEventData(Result result, LevelTargets levelTargets) : base(FieldEventName.DESTRUCTION, result)
        {
            _levelTargets = levelTargets;
        }

        #region member of class

        public LevelTargets LevelTargets
        {
            get { return _levelTargets; }
        }

        #endregion
    }
}
