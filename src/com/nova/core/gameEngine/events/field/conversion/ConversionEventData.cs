/*
 * Group event data tagged with the conversion name, holding conversion results.
 */
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.@field.conversion
{
    public class ConversionEventData : FieldEventDataGroup
    {
        public ConversionEventData(Result result) : base(FieldEventName.CONVERSION, result)
        {
        }
    }
}
