/*
 * Base flow that owns a NovaLoader. The constructor creates the loader and subscribes EComplete
 * and EError. Subclasses queue named URLs with Add and hook further events through Loader, and
 * Start begins loading.
 */
using System;
using com.nova.core.flow;
using com.nova.core.loader;
using com.nova.core.events;

namespace com.nova.core.flowStartLoad{
	class FlowLoad: Flow, IDisposable{
		public FlowLoad(){
			_loader = new NovaLoader();
			_loader.AddEvenListener(NovaLoader.LOAD_COMPLETE, EComplete);
			_loader.AddEvenListener(NovaLoader.LOAD_ERROR, EError);
		}
		
		public virtual bool Start(){
			_loader.load();

			return true;
		}

		protected void Add(string name, string url) {
			_loader.AddToLoadWebUrl(name, url);
		}
		
		protected void EComplete(Event data){
		}
		
		protected void EError(Event data){
		}
				
		/// <summary>
		/// Dispose object
		/// </summary>
		public void Dispose(){
			// Releasing the flow releases its loader.
			_loader.Dispose();
		}
		
		protected NovaLoader Loader{
			get{
				return _loader;
			}
		}

		NovaLoader _loader;
	}
}
