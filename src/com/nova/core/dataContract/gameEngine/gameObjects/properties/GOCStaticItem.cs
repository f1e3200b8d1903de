/*
 * Static item property; the class is GOCstaticItem, with one Boolean, isStatic.
 */
using System;

namespace com.nova.core.dataContract.gameEngine.gameObjects.properties {
	class GOCstaticItem {
		public GOCstaticItem() {
		}

		public Boolean isStatic { get; set; }
	}
}
