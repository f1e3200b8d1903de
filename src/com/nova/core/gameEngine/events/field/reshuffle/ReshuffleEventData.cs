/*
 * Field event named reshuffle that passes the given result straight to FieldEventData.
 */
using com.nova.core.events;

namespace com.nova.core.gameEngine.events.field.reshuffle
{
    public class ReshuffleEventData : FieldEventData
    {
        public ReshuffleEventData(Result result) : base("reshuffle", result){}
    }
}
