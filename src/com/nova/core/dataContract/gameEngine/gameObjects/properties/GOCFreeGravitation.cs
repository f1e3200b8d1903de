/*
 * Free gravitation property: one Boolean, false unless set to true.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCFreeGravitation {

		public GOCFreeGravitation(){

		}

		/*
		 * Get
		 */
		public Boolean IsFreeGravitation { get; set; }
	}
}
