/*
 * Common values of every game object contract: four identifying strings, two integers defaulting
 * to 0, and a Reshuffle flag defaulting to false.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCBaseProperties {
		public GOCBaseProperties() {
			
		}

		/*
		 * Get
		 */
		public string Id { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string Figure { get; set; }
		public int Layer { get; set; }
		public int LevelLife { get; set; }
		public Boolean Reshuffle { get; set; }
	}
}
