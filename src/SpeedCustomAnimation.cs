/*
 * Adds a speed value to CustomAnimation, shown in the inspector under its own header.
 */
using UnityEngine;

public class SpeedCustomAnimation : CustomAnimation
{    
	[Header ("SpeedCustomAnimation:")]
	public float speed;
}
