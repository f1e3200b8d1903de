/*
 * Level target list: LevelTargetsContract holds TargetItemContract entries, each with an idTarget,
 * a name and a string collection.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.level.targets {
	class LevelTargetsContract {

		public List<TargetItemContract> targets;

		public LevelTargetsContract() {
		}
	}


	class TargetItemContract {

		public TargetItemContract() {
		}

		public string idTarget { get; set; }
		public string name { get; set; }
		public List<string> collection { get; set; }
	}
}
