/*
 * Game object description in three parts (base properties, additional properties and behavior),
 * each null until assigned.
 */
using com.nova.core.dataContract.gameEngine.gameObjects.properties;
using com.nova.core.dataContract.gameEngine.gameObjects.behavior;

namespace com.nova.core.dataContract.gameEngine.gameObjects {
	class GOContract {
		public GOContract () {

		}

		public GOCBaseProperties BaseProperties { get; set; }

		public GOCAddProperties AddProperties { get; set; }

		public GOCBehavior Behavior { get; set; }
	}
}
