/*
 * Picks the stop sound for each reel from the three symbols that reel shows.
 */
using System;
using System.Linq;

using UnityEngine;
using UnitySlot;

namespace BookOfRa
{
    public class ReelStopSound : MonoBehaviour
    {
        [SerializeField]
        private int scatterIndex;

        private const int rowsNum = 3;

        /// <summary>
        /// key selects the reel: key 2 takes symbols 6 to 8. A scatter plays "scatter&lt;key&gt;"
        /// if that clip exists, and otherwise falls back to "main:spinstop".
        /// </summary>
        void StopReelMessage(int key)
        {
            var reelSymbols = GameState.CurrentGame.ReelSymbols.GetRange(key * rowsNum, rowsNum);
            var hasScatter = reelSymbols.Count(x => x == scatterIndex) > 0;
            var soundEvent = "main:spinstop";

            if (hasScatter)
            {
                var scatterEvent = string.Format("scatter{0}", key);
                if (SoundManager.Instance.IsClipExists(scatterEvent))
                    soundEvent = scatterEvent;
            }

            SoundManager.Instance.Play(soundEvent);

            // Reel 4 is the last one, so this stops the spin loops.
            if (key == 4)
            {
                SoundManager.Instance.Stop("mainspin:loop");
                SoundManager.Instance.Stop("freegame:spin:loop");
            }
        }
    }
}
