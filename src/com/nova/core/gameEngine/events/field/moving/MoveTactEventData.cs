/*
 * Field event group wrapping a move-tact result under the name moveTact.
 */
using com.nova.core.events;

namespace com.nova.core.gameEngine.events.field.moving
{
    public class MoveTactEventData : FieldEventDataGroup
    {
        public MoveTactEventData(Result result) : base("moveTact",result){}
    }
}
