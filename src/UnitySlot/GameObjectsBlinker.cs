/*
 * Alternates two objects every blinkTime seconds, one active while the other is inactive. Blinking
 * begins in Start, and Stop returns to the default state.
 */
using UnityEngine;

namespace UnitySlot
{
    public class GameObjectsBlinker : MonoBehaviour
    {
        [SerializeField] private GameObject blinkShow = default;

        [SerializeField] private GameObject blinkHide = default;
        /// <summary>
        /// True means Play and Stop begin with blinkShow active and blinkHide inactive.
        /// </summary>
        [SerializeField] private bool defaultEnableFirst = true;

        [SerializeField] private float blinkTime = 0.5f;

        /// <summary>
        /// Play sets it to the current Time.time.
        /// </summary>
        private float timer;

        private bool playing;
        
        private bool nowEnableFlag = true;

        private void Start()
        {
            Play();
        }

        private void Update()
        {
            // Checked once per frame, so a toggle happens on the first frame at or past blinkTime.
            // Resetting to Time.time lets frame overshoot add up over time.
            if (playing && Time.time - timer >= blinkTime)
            {
                timer = Time.time;
                
                Show(!nowEnableFlag);
            }
        }

        public void Stop()
        {
            Show(defaultEnableFirst);
            timer = 0f;
            playing = false;
        }

        public void Play()
        {
            Show(defaultEnableFirst);
            timer = Time.time;
            playing = true;
        }

        /// <summary>
        /// Either object may be unassigned; the other still toggles.
        /// </summary>
        private void Show(bool flag)
        {
            nowEnableFlag = flag;

            if (blinkShow != null)
            {
                blinkShow.SetActive(nowEnableFlag);
            }

            if (blinkHide != null)
            {
                blinkHide.SetActive(!nowEnableFlag);
            }
        }
    }
}
