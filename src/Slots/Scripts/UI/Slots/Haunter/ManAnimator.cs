/*
 * Drives the character through the Animator's integer "state" parameter. The character returns to
 * Idle on enable, start and ResetState. On a spin start it takes a random spin pose, and on a win
 * it shows the Win pose, then returns to Idle after 1.125 s. The four risk overrides leave the
 * state alone.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Haunter
{
    public class ManAnimator : CharacterAnimator
    {
        [SerializeField]
        private Animator manAnimator;

        enum State
        {
            Idle = 0,
            Win  = 1,
            Spin1 = 2,
            Spin2 = 3,
            Spin3 = 4,
            /// <summary>
            /// Count is the exclusive upper bound of the integer Random.Range pick, so it must stay
            /// one past the last spin state.
            /// </summary>
            Count = 5
        }

        void OnEnable()
        {
            SetState(State.Idle);
        // Stops the ticking sound that the bonus game's second stage starts, each time this object
        // is enabled.
        SoundManager.Instance.Stop("bonus:stage2:tiktak");
        }

        void Start()
        {
            SetState(State.Idle);
        }

        private void SetState(State state)
        {
            manAnimator.SetInteger("state", (int)state);
        }
        
	    public void SpinStartMessage()
        {
            // We rely on the fact that the FSM states Spin1..Spin3 have
            // integer values 2..4.
            SetState((State) Random.Range(
                (int) State.Spin1,
                (int) State.Count));
	    }
        
        public void WinMessage()
        {
            SetState(State.Win);
            // Only this coroutine sets the character back to Idle after a win.
            StartCoroutine(StopFunAni());
        }
        
        IEnumerator StopFunAni()
        {
            yield return new WaitForSeconds(1.125f);
            SetState(State.Idle);
        }

        void Update()
        {
        }
    
        public override void RiskWinAnimate()
        {
        }

        public override void RiskLoseAnimate()
        {
        }

        public override void ResetState()
        {
            SetState(State.Idle);
        }

        public override void RiskWinForward()
        {
        }
    }
}
