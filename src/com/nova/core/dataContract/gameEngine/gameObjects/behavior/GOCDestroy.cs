/*
 * Destroy behavior: a Type string and Points, which defaults to 0.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.behavior {
	class GOCDestroy {
		public GOCDestroy() {

		}

		/*
		 * Get
		 */
		public string Type { get; set; }
		public int Points { get; set; }
	}
}
