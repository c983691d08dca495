/*
 * Exposes one public method that plays the whistling sound through SoundManager.
 */
using UnityEngine;

public class Whistling : MonoBehaviour {

	public void PlayWhistlingSound()
	{
		UnitySlot.SoundManager.Instance.Play("whistling");
	}

}
