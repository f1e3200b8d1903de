/*
 * Holds damage types as a list of strings, which is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.gameObjects.behavior {
	class GOCTakingDamage {
		public GOCTakingDamage() {
		}

		/*
		 * Get
		 */
		public List<string> Type { get; set; }
	}
}
