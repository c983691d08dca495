/*
 * Plays the info open and close sounds when this object is enabled or disabled, but skips the
 * first enable and the first disable of each instance.
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class InfoSounds : MonoBehaviour
    {
        private bool skipFirstSoundEnable;

        private bool skipFirstSoundDisable;

        private void OnEnable()
        {
            if(SoundManager.Instance != null && skipFirstSoundEnable)
            {
                SoundManager.Instance.Play("info:open");
            }

            skipFirstSoundEnable=true;
        }

        private void OnDisable()
        {
            if(skipFirstSoundDisable && SoundManager.Instance != null)
            {
                SoundManager.Instance.Play("info:close");
            }

            skipFirstSoundDisable=true;
        }
    }
}
