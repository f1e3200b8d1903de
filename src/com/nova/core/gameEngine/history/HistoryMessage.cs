/*
 * Read-only record of one caught event and the step number HistoryStorage assigned when it
 * recorded it.
 */
using com.nova.core.events;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.gameObjects.individuals.tact;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.gameObjects.individuals;
using com.nova.core.debug;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.individuals.composite;

namespace com.nova.core.gameEngine.history
{
	public class HistoryMessage
	{
		/// <summary>
		/// Step numbers start at 1 and rise by one for each recorded event.
		/// </summary>
		private uint _stepNum;
		private Event _event;

		public HistoryMessage (uint stepNum, Event eventData)
		{
			_stepNum = stepNum;
			_event = eventData;
		}

		public uint StepNumber
		{
			get
			{
				return _stepNum;
			}
		}

		public Event Event
		{
			get
			{
				return _event;
			}
		}
	}
}
