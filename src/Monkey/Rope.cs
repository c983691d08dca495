/*
 * Represents one pullable rope with a score label that slides into view. Awake caches its x and
 * its components. ShowScore loads a BonusWinAnimation and starts the tween, and ResetRope returns
 * the animator and the label to their hidden state.
 */
using UnityEngine;
using UnitySlot;

namespace Monkey
{
    public class Rope : MonoBehaviour
    {
        #region SerializeField
        [SerializeField]
        private BonusWinAnimation scoreAnimation;
        [SerializeField]
        private Transform rope;
        private Animator ropeAnimator;
        [SerializeField]
        private Transform score;
        private UILabel scoreLabel;
        private TweenPosition scoreTween;
        #endregion

        /// <summary>
        /// The local x captured in Awake; later moves of the rope do not update it.
        /// </summary>
        public float X
        {
            get
            {
                return x;
            }
        }

        private const float basescoreY = -20.0f;

        private float x;

        #region MonoBehavior methods
        private void Awake()
        {
            x = transform.localPosition.x;
            ropeAnimator = GetComponent<Animator>();

            scoreLabel = score.GetComponent<UILabel>();
            scoreTween = score.GetComponent<TweenPosition>();
        }
        #endregion

        public void ResetRope()
        {
            ropeAnimator.SetTrigger("Reset");
            HideScore();
        }

        private void HideScore()
        {
            Vector3 vect = score.localPosition;
            // Negating the constant puts the label at y = 20.
            vect.y = -basescoreY;
            score.localPosition = vect;

            scoreAnimation.Score = 0.0f;
            scoreAnimation.Coef = 0;

            scoreLabel.text = string.Empty;
        }

        public void ShowScore(double score, int coef)
        {
            scoreAnimation.Score = score;
            scoreAnimation.Coef = coef;
            scoreLabel.text = coef.ToString();

            // Rewinding to 0 restarts the slide from its beginning on every show.
            scoreTween.tweenFactor = 0;
            scoreTween.PlayForward();
        }

        private void Update()
        {
            // Rewritten each frame from scoreAnimation.Coef, so the text set in ShowScore or
            // HideScore lasts only until the next Update.
            scoreLabel.text = scoreAnimation.Coef.ToString();
        }

        public void Pull()
        {
            ropeAnimator.SetTrigger("Pull");
        }
    }
}
