namespace com.nova.core.events{
	public class Event: com.nova.core.debug.IPrint{

		private string _eventName;
		private EventData _eventData;
		private EventInitiators _eventInitiators;
		/// <summary>
		/// The public field and the StopSendEvent property share this flag; the constructor starts
		/// every event with it false.
		/// </summary>
		public bool _stopSendEvent = false;

		public Event(string eventName, EventData eventData, EventInitiators eventInitiators = null){
			_eventName = eventName;
			_eventData = eventData;
			_eventInitiators = eventInitiators;

			_stopSendEvent = false;
		}

		/// <summary>
		/// Gets the name of the event.
		/// </summary>
		/// <value>The name of the event.</value>
		public string EventName {
			get {
				return _eventName;
			}
		}

		/// <summary>
		/// Gets the event data.
		/// </summary>
		/// <value>The event data.</value>
		public EventData EventData {
			get {
				return _eventData;
			}
		}

		/// <summary>
		/// Gets the event initiators.
		/// </summary>
		/// <value>The event initiators.</value>
		public EventInitiators EventInitiators {
			get {
				return _eventInitiators;
			}
		}

		public string Print() {
			// Throws if the event was built with null EventData.
			return EventName + ": " + EventData.Print();
		}

		/// <summary>
		/// Setting true inside a listener stops EventDispatcher from calling any later listener.
		/// </summary>
		public bool StopSendEvent{
			get {
				return _stopSendEvent;
			}
			set {
				_stopSendEvent = value;
			}
		}
	}
}
