/*
 * Covered property holding a single string, target, which is null by default.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCCovered {
		public GOCCovered() {

		}
		
		/*
		 * Get
		 */
		public string target { get; set; }
	}
}
