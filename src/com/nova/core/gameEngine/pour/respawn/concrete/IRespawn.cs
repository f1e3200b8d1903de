/*
 * Internal respawn source: it takes RespawnSettings, hands out a list of objects by count, step
 * and status, can be cleared, and reports a name.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core;

namespace com.nova.core.gameEngine.pour.respawn.concrete
{
	internal interface IRespawn
	{
		List<GameObject> GetObjects (int count,  int step, int addStatus);
		void AddSettings (RespawnSettings respawnSettings);
		void Clear ();
		string Name ();
	}
}
