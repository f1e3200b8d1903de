/*
 * Single property: a lone Boolean flag, false until set.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCSingle {
		public GOCSingle() {

		}

		public Boolean isSingle { get; set; }
	}
}
