/*
 * Event wrapper whose event name is taken from the field data itself; the FieldEventData property
 * casts the stored data back to FieldEventData.
 */
using com.nova.core.events;

namespace com.nova.core.gameEngine.events.@field
{
    public class FieldEvent : Event
    {
        public FieldEvent(FieldEventData eventData, EventInitiators eventInitiators = null) : base(eventData.EventName, eventData, eventInitiators)
        {
        }

        public FieldEventData FieldEventData
        {
            get
            {
                return (FieldEventData)EventData;
            }
        }
    }
}
