/*
 * Empty type with no members; Event takes one as an optional argument.
 */
namespace com.nova.core.events{
	public class EventInitiators{
		public EventInitiators(){
		}
	}
}
