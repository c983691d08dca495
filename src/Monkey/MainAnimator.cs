/*
 * Controls the main-screen monkey. Each frame it derives the helmet state from the bet, and every
 * 7 seconds it plays a random idle animation. The helmet state is exposed through the static
 * IsHelmetActive, which the bonus and risk animators read when they start. It therefore reflects
 * the last frame in which this component updated.
 */
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class MainAnimator : MonoBehaviour
    {
        #region Constants
        private const float idleSwitchPeriod = 7.0f;
        #endregion

        #region private fields
        /// <summary>
        /// Starting at zero makes the first idle animation fire on the first Update.
        /// </summary>
        private float idleSwitchTimer = 0f;

        private double sumBet;

        private Animator animator;
        #endregion

        /// <summary>
        /// Static, so it is shared across instances and read by other classes; only CheckScore sets
        /// it.
        /// </summary>
        public static bool IsHelmetActive { get; private set; }

        #region animations

        public void BetMessage(int inc)
        {

        }

        public void MaxBetMessage()
        {
            
        }

        public void LinesMessage(int inc)
        {
            
        }

        /// <summary>
        /// The helmet is on when the total bet reaches LifeBet; for example, TotalBet 50 with
        /// LifeBet 50 gives true. The animator bool is also compared, so it is resynced if it has
        /// drifted. Reset is triggered only when something differs.
        /// </summary>
        private void CheckScore()
        {
            bool stateChanged = GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet;
            if (stateChanged != IsHelmetActive || animator.GetBool("helmet") != stateChanged)
            {
                IsHelmetActive = stateChanged;

                animator.SetBool("helmet", IsHelmetActive);

                animator.SetTrigger("Reset");
            }
        }

        #endregion

        #region monobehaviors

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Stops both bonus music tracks when this object is enabled again.
        /// </summary>
        private void OnEnable()
        {
            SoundManager.Instance.Stop("bonus:door:music");
            SoundManager.Instance.Stop("main:bonus:start_music");
        }

        private void SpinStartMessage()
        {
            animator.SetTrigger ("StartSpin");
        }

        private void WinMessage()
        {
            animator.SetTrigger("WinMessage");
        }

        private void BonusMessage()
        {
            animator.SetTrigger("SuperGame");
            SoundManager.Instance.Play("main:bonus:start_music");
        }

        private void SpinCompleteMessage()
        {
            animator.SetTrigger ("EndSpin");
        }

        private void Update()
        {
            CheckScore();

            idleSwitchTimer -= Time.deltaTime;

            if (idleSwitchTimer < 0.0f)
            {
                idleSwitchTimer = idleSwitchPeriod;
                SetIdleAnimation();
            }
        }

        private void SetIdleAnimation()
        {
            // The integer range 0 to 3 covers the four cases, so the default branch is
            // unreachable.
            int numOfAnimation = Random.Range(0, 4);

            switch (numOfAnimation)
            {
                case 0:
                    animator.SetTrigger("EyesClose");
                    break;
                case 1:
                    animator.SetTrigger("EyesRotate");
                    break;
                case 2:
                    animator.SetTrigger("WrithingFace");
                    break;
                case 3:
                    animator.SetTrigger("CarriesBanana");
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
