/*
 * Color property given as two strings, From and To.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCColor {
		public GOCColor() {

		}

		public string From { get; set; }
		public string To { get; set; }
	}
}
