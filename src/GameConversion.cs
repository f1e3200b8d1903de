/*
 * A coroutine turns a conversion event into board changes. It takes the initiator from the first
 * result and gathers the non-null objects of every ResultConversionComboMulti result. If the
 * initiator is a BallBomb, it plays that bomb's effect and waits for it to finish. It then
 * replaces each gathered object's ball with one built from the object's after-state id.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.conversion;
using com.nova.core.gameEngine.match.match3Events.combo;

using GOP = com.nova.core.gameEngine.events.field.GameObjectPosition;

public class GameConversion
{
	public static IEnumerator Execute(ConversionEventData ced)
	{
		GOP initiator = null;
		
		// Get Initiator
		if (ced.Results.Count > 0) {
			ResultConversionComboMulti comboMulti = ced.Results[0] as ResultConversionComboMulti;
			if (comboMulti != null) {
				initiator = comboMulti.Multi;
			}
		}
		
		// Collect objects to convert to ball again
		List<GameObjectConversion> gopItems = new List<GameObjectConversion>();
		for (int i = 0; i < ced.Results.Count; i++)
		{
			// Same as above: results of any other type are skipped.
			ResultConversionComboMulti rccm = ced.Results[i] as ResultConversionComboMulti;
			if (rccm == null) {
				continue;
			}
			for (int j = 0; j < rccm.Objects.Count; j++) {
				if (rccm.Objects[j] != null) {
					gopItems.Add(rccm.Objects[j]);
				}
			}
		}
		
		// Play BlowBall animation
		bool blowEffect = false;
		if (initiator != null) {
			
			BallBomb rainbow = ClientTypeGameField.GameObjectPositionToBall(initiator) as BallBomb;
			if(rainbow != null) {
				
				// get click coordinates (multy rainbow conversion)
					Vector2[] arr = ClientTypeGameField.GetGameObjectPointsIndex(gopItems);

				rainbow.PlayEffect(arr, () => {
					blowEffect = true;
				});
				
				// wait for animation
				while (!blowEffect) {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		
		// convert balls
		GameCell gameCell = null;
		for (int i = 0; i < gopItems.Count; i++) {
			
			gameCell = ClientTypeGameField.GameObjectPositionToCell(gopItems[i]);
			
			if (gameCell != null) {
				
				if (gameCell.ball != null) {
					gameCell.ball.Remove(false);
				}
				
				gameCell.GenerateBall(gopItems[i].GameObjectAfter.BaseProperties.Id, 0, true);
			}
		}
	}
}
