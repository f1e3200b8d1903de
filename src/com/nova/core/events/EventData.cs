/*
 * Base event payload whose Print reports an empty payload; subclasses override Print.
 */
namespace com.nova.core.events {
	public class EventData: com.nova.core.debug.IPrint {

		public EventData() {
		}

		public virtual string Print() {
			return "EventData is empty";
		}
	}
}
