/*
 * Top-level start of loading: it creates a FlowLoadStart, Start runs it, and Dispose releases it
 * and, with it, its loader.
 */
using System;
using com.nova.core.flowStartLoad;
using com.nova.core.flowStartLoad.coreLoadFlow;

namespace com.nova.core.flowStartLoad {
	public class MainLoadFlow : IDisposable{
		public MainLoadFlow() {
			_flc = new FlowLoadStart();
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool val) {
			if (val) {
				_flc.Dispose();
			}
		}

		public void Start() {
			_flc.Start();
		}

		FlowLoadStart _flc;
	}
}
