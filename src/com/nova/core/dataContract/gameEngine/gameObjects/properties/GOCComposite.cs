/*
 * Composite property; isComposite is a string here, not a Boolean flag.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCComposite {
		public GOCComposite() {

		}
		
		/*
		 * Get
		 */
		public string isComposite { get; set; }
	}
}
