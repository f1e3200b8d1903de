/*
 * Internal contract returning a list of GameObject instances from the engine's gameObjects
 * namespace.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.events
{
	internal interface IGetObject
	{
		List<GameObject> GetGameObjects ();
	}
}
