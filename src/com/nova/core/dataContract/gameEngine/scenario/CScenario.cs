/*
 * A named scenario made of an ordered list of CScenarioStage entries.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.scenario {
	public class CScenario {
		public CScenario() {
		}

		public string name { get; set; }

		public List<CScenarioStage> stages { get; set; }
	}
}
