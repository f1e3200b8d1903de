/*
 * Swap property: CanSwap, a Boolean that defaults to false.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties{
	class GOCSwap{
		public GOCSwap() {

		}

		public Boolean CanSwap { get; set; }
	}
}
