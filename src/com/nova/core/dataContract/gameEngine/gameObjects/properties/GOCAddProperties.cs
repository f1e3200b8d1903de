/*
 * Additional property part of GOContract, made of twelve optional properties, each its own small
 * contract class. Every one stays null unless assigned, so a reader must check for null before
 * reaching the inner value.
 */
namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCAddProperties {
		public GOCAddProperties() {

		}
		
		/*
		 * Get
		 */
		public GOCSwap swap { get; set; }
		public GOCInCombination inCombination { get; set; }
		public GOCFreeGravitation freeGravitation { get; set; }
		public GOCColor color { get; set; }
		public GOCInvisible invisible { get; set; }
		public GOCstaticItem staticItem { get; set; }
		public GOCLockWay lockWay { get; set; }
		public GOCSingle single { get; set; }
		public GOCLevel level { get; set; }
		public GOCComposite composite { get; set; }
		public GOCCovered covered { get; set; }
		public GOCMoveTact moveTact { get; set; }
	}
}
