/*
 * Turns risk animation commands into events for listeners such as MainGameAnimatorPart. A command
 * is dropped, not queued, while the object is inactive in the hierarchy.
 */
using System;
using UnityEngine;

namespace UnitySlot
{
    public class MainGameAnimator : MonoBehaviour
    {
        /// <summary>
        /// Each event starts with an empty delegate, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action EventRiskWin = delegate { };
        public event Action EventRiskLoose = delegate { };
        public event Action EventResetState = delegate { };
        public event Action EventRiskWinForward = delegate { };

        private GameMessageHandler GameMessageHandler;

        void Awake()
        {
            // Found by searching this object and its parents; here it is only logged.
            GameMessageHandler = GetComponentInParent<GameMessageHandler>();
            LogUtil.D("[MainGameAnimator] GameMessageHandler => " + GameMessageHandler);
        }

        void OnDestroy()
        {
        }

        public void RiskWinAnimate()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            EventRiskWin();
        }

        public void RiskLoseAnimate()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            EventRiskLoose();
        }

        public void ResetState()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            EventResetState();
        }

        public void RiskWinForward()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            EventRiskWinForward();
        }
    }
}
