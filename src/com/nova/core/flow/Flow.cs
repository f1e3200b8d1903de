/*
 * An EventDispatcher that can collect child flows with AddFlow; its Start returns false unless a
 * subclass overrides it.
 */
using System.Collections.Generic;
using com.nova.core.events;

namespace com.nova.core.flow{
	public class Flow: EventDispatcher{
		public Flow(){
			_flows = new List<Flow>();
		}
		
		public virtual bool Start(){
			return false;
		}
		
		public virtual void executeEvent(){
		}
		
		protected bool AddFlow(Flow newFlow){
			_flows.Add(newFlow);
			return true;
		}
		
		List<Flow> _flows;
	}
}
