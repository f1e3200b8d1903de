/*
 * Shows how much glass is left on the field. The count is the sum of state over every Glass under
 * the field's glassesContainer and is recomputed after each move. Once it drops to zero or below,
 * the counter is swapped for a check mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockerIngridient : MonoBehaviour
{
	public Image check;
	public Text counter;

	public void Init()
	{
		counter.enabled = true;
		check.enabled = false;
		counter.text = CheckTaskDone().ToString();
		// Removing before adding keeps repeated Init calls from registering EndStep twice.
		GameEvents.OnMoveEnd -= EndStep;
		GameEvents.OnMoveEnd += EndStep;
	}

	private void OnDestroy()
	{
		GameEvents.OnMoveEnd -= EndStep;
	}

	private void EndStep()
	{
		int glassLeft = CheckTaskDone();
		if(glassLeft > 0)
		{
			counter.text = glassLeft.ToString();
		}
		else
		{
			counter.enabled = false;
			check.enabled = true;
		}
	}

	public int CheckTaskDone()
	{
		int controllForGlass = 0;
		Glass[] glass = Globals.field.glassesContainer.GetComponentsInChildren<Glass>();
		foreach(Glass g in glass)
		{
			controllForGlass += g.state;
		}
		return controllForGlass;
	}
}
