/*
 * Static shortcut that forwards sound names to SoundCollection.PlaySound.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
	public static void playSound(string soundName)
	{
        SoundCollection.PlaySound(soundName); 
    }

}
