/*
 * Drives the base-game character through searching, photographing and win-line states on one
 * animator. It also keeps a fire-extinguisher animator at 1 while the total bet reaches LifeBet
 * and at 0 otherwise. FixedUpdate reads how many loops the search clip has played to trigger the
 * photo pose, and the win message briefly plays the win-line pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042-man_base
    /// </summary>
    public class ManAnimator : MonoBehaviour
    {
        [SerializeField] private Animator manAnimator;
        [SerializeField] private Animator fireExAnimator;
        [SerializeField] private Animator steam;

        /// <summary>
        /// The numeric value of each state is written as the animator's "state" integer: 0 to 3.
        /// </summary>
        private enum State
        {
            FindDocument,
            PhotoDocument,
            WinLine,
            WinLineFinal,
            Count
        }

        private State state;
        /// <summary>
        /// The number of completed search-clip loops before the photo pose; it is redrawn between 1
        /// and 9.
        /// </summary>
        private int photoAfterLoops = 10;
        private Coroutine winLineCoroutine;

        private void OnEnable()
        {
            SetState(State.FindDocument);
            photoAfterLoops = Random.Range(1, 10);
            fireExAnimator.SetInteger(
                "state",
                (GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) ? 1 : 0);
        }

        private void OnDisable()
        {
            fireExAnimator.SetInteger("state", 0);
        }

        private void Start()
        {
            SetState(State.FindDocument);
        }

        private void SetState(State state)
        {
            this.state = state;
            manAnimator.SetInteger("state", (int)state);
        }

        public void SpinMessage()
        {
            // Spins are ignored during the photo, so AniPhoto can return to searching by itself.
            if (state == State.PhotoDocument)
            {
                return;
            }
            photoAfterLoops = UnityEngine.Random.Range(1, 10);
            SetState(State.FindDocument);
        }

        void SpinStartMessage()
        {
        }

        void SpinCompleteMessage()
        {
        }

        public void WinMessage(WMWinInfo winInfo)
        {
            // Stops the earlier win coroutine so it can't overwrite the state of a newer win.
            if (winLineCoroutine != null)
                StopCoroutine(winLineCoroutine);
            winLineCoroutine = StartCoroutine(WinLineAni());
        }

        private IEnumerator WinLineAni()
        {
            SetState(State.WinLine);
            yield return new WaitForSeconds(0.5f);
            SetState(State.WinLineFinal);
        }

        private void Update()
        {
            // The extinguisher state is written only when it differs from the bet check, because
            // the total bet can change at any time.
            if ((GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) !=
                (fireExAnimator.GetInteger("state") == 1))
            {
                fireExAnimator.SetInteger(
                    "state",
                    (GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) ? 1 : 0);
            }
        }

        private void FixedUpdate()
        {
            var state = manAnimator.GetCurrentAnimatorStateInfo(0);
            // The integer part of normalizedTime is the number of completed loops: 3.4 gives 3.
            int loop = (int)state.normalizedTime;

            // AniPhoto switches to PhotoDocument at once, so later fixed steps don't start another
            // photo.
            if ((int)this.state == (int)State.FindDocument && loop >= photoAfterLoops)
            {
                StartCoroutine(AniPhoto());
            }
        }

        private IEnumerator AniPhoto()
        {
            SetState(State.PhotoDocument);
            yield return new WaitForSeconds(1.0f);
            SetState(State.FindDocument);
            photoAfterLoops = UnityEngine.Random.Range(1, 10);
        }
    }
}
