/*
 * Runs a pour pass on the field through the shared PourManager and reports its results as one
 * field event.
 */
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.pour;
using com.nova.core.gameEngine.gameEngineEvents;

namespace com.nova.core.gameEngine.pour
{
    class FlowPour : Flow
    {
        public FlowPour()
        {
        }

        /// <summary>
        /// Always returns true, even when there is nothing to dispatch; Print is called for the
        /// debug text on every run.
        /// </summary>
        public bool Start(Field field)
        {
            PourManager.Instance.DoPour(field);
            DispatchEventPour(PourManager.Instance.PourResult, PourManager.Instance.Print());
            return true;
        }

        /// <summary>
        /// Returns false and dispatches nothing when the pour produced no results. Otherwise every
        /// result goes into one PourEventData inside a FieldEvent.
        /// </summary>
        private bool DispatchEventPour(List<ResultPour> pourResult, string debug)
        {
            if (pourResult.Count == 0)
            {
                return false;
            }

            Result res = new Result(null, null);
            PourEventData ced = new PourEventData(res, debug);
            for (int i = 0; i < pourResult.Count; i++)
            {
                ced.AddResult(pourResult[i]);
            }

            FieldEvent fe = new FieldEvent(ced, null);

            EventEngine.Instance.Dispatch(fe);
            return true;
        }
    }
}
