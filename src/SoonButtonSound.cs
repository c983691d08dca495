/*
 * Strips the audio from a "soon" button: the AudioController and AudioSource found at Start are
 * destroyed then, and Update repeats the call every frame.
 */
using UnityEngine;

public class SoonButtonSound : MonoBehaviour {
    AudioController audioController;
    AudioSource audioSource;

    void Start() {
        audioController = this.gameObject.GetComponent<AudioController>();
        audioSource = this.gameObject.GetComponent<AudioSource>();

        CheckAndRemoveSound();

    }

    void Update() {
        CheckAndRemoveSound();
    }

    void CheckAndRemoveSound() {
            RemoveSound();
    }

    void RemoveSound() {
        if (audioController != null) {
            Destroy(audioController);
        }

        if (audioSource != null) {
            Destroy(audioSource);
        }
    }
}
