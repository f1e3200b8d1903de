/*
 * Level property: a list of strings named levels, null by default.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCLevel {
		public GOCLevel() {

		}

		public List<string> levels { get; set; }
	}
}
