/*
 * Exposes one public method that plays the shoot sound through SoundManager.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {

	public void PlayShootSound()
	{
		UnitySlot.SoundManager.Instance.Play("shoot");
	}

}
