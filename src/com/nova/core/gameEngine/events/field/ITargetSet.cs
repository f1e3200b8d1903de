/*
 * Contract for something tied to a field GameObjectPosition that can carry a target index, with
 * set, check and get calls.
 */
using com.nova.core.gameEngine.match;
using UnityEngine;

namespace com.nova.core.gameEngine.events.field
{
	public interface ITargetSet
	{
		GameObjectPosition GetGameObject();
		void SetTargetIndex(int targetIndex);
		bool IsTargetIndex();
		int GetTargetIndex();
	}
}
