/*
 * A door-stage scoreboard. Win shows the given value at once, and 1.6 seconds later loads the
 * bonus score and coefficient into its BonusWinAnimation and starts it. From then on, Update
 * mirrors that animation's coefficient in the label. ResetTable clears all of this for the next
 * round.
 */
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class Table : MonoBehaviour
    {
		#region public fields
		public float X
        {
            get
            {
                return x;
            }
        }
		#endregion

		#region SerializeField
        [SerializeField]
        private BonusWinAnimation winAnimation;
        [SerializeField]
        private UILabel score;
        [SerializeField]
        private TweenRotation scoreTween;
        #endregion

        #region private fields
        private Animator animator;
        private bool win;
        /// <summary>
        /// Local x taken in Awake; BonusController compares it with the monkey's x.
        /// </summary>
        private float x;
        #endregion

        #region MonoBehavior methods
        private void Awake()
        {
            animator = GetComponent<Animator>();
            x = transform.localPosition.x;
        }
        #endregion

        #region public methods
        public void ResetTable()
        {
            win = false;
            score.text = string.Empty;
            scoreTween.tweenFactor = 0f;
            scoreTween.ResetToBeginning();
            // ResetTable can run before Awake if the object has never been active, so the animator
            // is fetched here as well.
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            // Toggling the object off and on around the Reset trigger reruns OnDisable and
            // OnEnable on its components and leaves the object active.
            gameObject.SetActive(false);
            animator.SetTrigger("Reset");
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Callers here pass GameState.BonusGame.Coef as the value.
        /// </summary>
        public void Win(double score)
        {
            animator.SetTrigger("Win");
            this.score.text = score.ToString();

            Invoke("PlayWinAnimation", 1.6f);
        }

        #endregion

        #region Private methods
        private void PlayWinAnimation()
        {
            win = true;

            winAnimation.Score = GameState.BonusGame.Score;
            winAnimation.Coef = GameState.BonusGame.Coef;
            winAnimation.PlayWinAnimationMessage();
        }
        #endregion

        #region Unity callbacks
        private void Update()
        {
            if (win)
            {
                score.text = winAnimation.Coef.ToString();
            }
        }
        #endregion

        public void Lose()
        {
            animator.SetTrigger("Lose");
        }
    }
}
