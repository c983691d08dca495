/*
 * Polls GameState.CurrentGame.IsDone every physics step and, only when it changes, activates one
 * group of objects and deactivates the other to match. The cached flag starts false, so nothing is
 * touched until IsDone is first seen true.
 */
using UnityEngine;
using UnitySlot;

namespace UnitySlot.Garage
{
    public class ReelsForegroundsController : MonoBehaviour {

        private bool reelsIsStopped = false;

        [SerializeField]
        private GameObject[] enableIfReelsStopped;

        [SerializeField]
        private GameObject[] disableIfReelsStopped;

        void FixedUpdate()
        {
            if (reelsIsStopped != GameState.CurrentGame.IsDone)
            {
                reelsIsStopped = GameState.CurrentGame.IsDone;

                for (int i = 0; i < enableIfReelsStopped.Length; i++)
                {
                    enableIfReelsStopped[i].SetActive(reelsIsStopped);
                }

                for (int i = 0; i < disableIfReelsStopped.Length; i++)
                {
                    disableIfReelsStopped[i].SetActive(!reelsIsStopped);
                }
            }
        }
    }
}
