/*
 * Plays fixed sounds through the shared SoundManager; each of the three public methods plays one
 * named clip.
 */
using UnityEngine;

public class Keyboard : MonoBehaviour {
    #region  Sounds

    public void PlayPickSound()
    {
        UnitySlot.SoundManager.Instance.Play("pick");
    }

	public void PlayErrorSound()
	{
		UnitySlot.SoundManager.Instance.Play("error");
	}

    public void PlayDoneSound()
    {
        UnitySlot.SoundManager.Instance.Play("done");
    }

    #endregion
}
