/*
 * Declares only a parameterless constructor and holds no state.
 */
namespace com.nova.core.flow{
	public class EventFlowBehavior{
		public EventFlowBehavior(){
		}
	}
}
