/*
 * Lock way property: a single Boolean, false unless assigned.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCLockWay {
		public GOCLockWay() {
		}

		public Boolean isLockWay { get; set; }
	}
}
