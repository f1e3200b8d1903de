/*
 * Group event data for inserting a booster, named insertBoost; it adds nothing beyond the group's
 * results.
 */
using com.nova.core.utils.JSON;
using com.nova.core.gameEngine.events.@field.destruction;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.@field.boost
{
    public class InsertBoostEventData : FieldEventDataGroup
    {
        public InsertBoostEventData(Result result) : base(FieldEventName.INSERT_BOOST, result)
        {
        }
    }
}
