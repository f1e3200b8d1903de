/*
 * Invisibility property with one Boolean flag that defaults to false.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCInvisible {
		public GOCInvisible(){
		}

		public Boolean isInvisible { get; set; }
	}
}
