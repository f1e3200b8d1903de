/*
 * Behavior part of GOContract: destroy settings and the damage types the object takes.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.behavior{
	class GOCBehavior{
		public GOCBehavior(){
		}

		/*
		 * Get
		 */
		public GOCDestroy destroy { get; set; }
		public GOCTakingDamage takingDamage { get; set; }
	}
}
