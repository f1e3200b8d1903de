/*
 * Destruction result for a booster use, created with no field before or after.
 */
using com.nova.core.gameEngine.events.@field.destruction;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.@field.boost
{
    public class ResultUseBoost : ResultDestruction
    {
        public ResultUseBoost() : base(null, null)
        {
        }
    }
}
