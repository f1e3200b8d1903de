/*
 * Registers a listener for the engine's "destruction" event when created; the handler checks the
 * event name and takes no further action.
 */
using com.nova.core.debug;
using com.nova.core.flow;

namespace com.nova.core.gameEngine.flows
{
    public class FlowConversionNew : Flow
    {
        public FlowConversionNew()
        {
            gameEngine.gameEngineEvents.EventEngine.Instance.AddEvenListener("destruction", Destruction);
        }

        private void Destruction(com.nova.core.events.Event eventData)
        {
            if (eventData.EventName != "destruction") return;
        }
    }
}
