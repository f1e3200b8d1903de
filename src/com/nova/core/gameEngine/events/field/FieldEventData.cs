/*
 * Base data for field events: an event name and a Result describing the field change, both fixed
 * at construction. Subclasses pass names from FieldEventName and may pass a null result.
 */
using com.nova.core.events;

namespace com.nova.core.gameEngine.events.@field
{
    public class FieldEventData : EventData
    {
        private string _eventName;
        private Result _result;
        public FieldEventData(string eventName, Result result)
        {
            _eventName = eventName;
            _result = result;
        }

        public string EventName
        {
            get
            {
                return _eventName;
            }
        }
        public Result Result
        {
            get
            {
                return _result;
            }
        }
    }
}
