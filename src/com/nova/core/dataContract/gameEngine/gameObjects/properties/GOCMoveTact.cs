/*
 * Move tact property: one integer, tactStep, which is 0 unless assigned.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	public class GOCMoveTact {
		public GOCMoveTact() {

		}

		public int tactStep { get; set; }
	}
}
