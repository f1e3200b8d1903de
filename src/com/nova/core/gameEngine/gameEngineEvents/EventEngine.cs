/*
 * Lazily created singleton that sends engine events first to its own registered callbacks and then
 * to a front controller set through GameEngine.
 */
using System;
using com.nova.core.events;

namespace com.nova.core.gameEngine.gameEngineEvents
{
    public class EventEngine : EventDispatcher
    {
        private static EventEngine _instance = null;
        public static EventEngine Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new EventEngine();
                }
                return _instance;
            }
        }


        private EventDispatcher _eventDispatcher;
        private Action<Event> _frontController;

        private EventEngine()
        {
            _eventDispatcher = new EventDispatcher();
        }

        public bool InitFrontController(Action<Event> frontController)
        {
            _frontController = frontController;
            return true;
        }

        /// <summary>
        /// Without a front controller, nothing is dispatched, not even to callbacks. If a callback
        /// sets StopSendEvent, the front controller is skipped and false is returned.
        /// </summary>
        public bool Dispatch(Event eventData)
        {
            if (_frontController == null)
            {
                return false;
            }

            DispatchToAllCallback(eventData);

            if (eventData.StopSendEvent)
            {
                return false;
            }

            _frontController.Invoke(eventData);
            return true;
        }
    }
}
