/*
 * Root of the settings parsed by DebugSettings.InitSettings: a target-count map plus the ratio and
 * stage groups.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.debug {
	public class CDebugSettings {
		public Dictionary<string, int> targets;

		public CDebugSettings() {
			
		}

		public CDebugRatio ratio { get; set; }

		public CStages stages { get; set; }
	}
}
