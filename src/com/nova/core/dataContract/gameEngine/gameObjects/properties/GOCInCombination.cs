/*
 * Combination property: the With list of strings, null until assigned.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCInCombination {
		public GOCInCombination() {

		}

		/*
		 * Get
		 */
		public List<string> With { get; set; }
	}
}
