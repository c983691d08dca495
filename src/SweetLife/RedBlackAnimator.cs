/*
 * Animates the red/black double round with a bear, two hives, a tree and leaves. The outcome is
 * read from GameState before the throw; RedThrow or BlackThrow picks which side the bear touches,
 * and SetResult schedules timed Invoke calls for sounds and animations. DoubleNextStepMessage
 * starts blinking the arrows, OnMadeChoice stops them, and OnDisable cancels every pending Invoke.
 */
using UnityEngine;
using UnitySlot;

namespace SweetLife
{
    public class RedBlackAnimator : RedBlackAnimatorBase
    {      
        [SerializeField]
        private GameObject arrows;

        [SerializeField]
        private DoubleTreeAnimator tree;

        [SerializeField]
        private Animator bear;

        [SerializeField]
        private Animator leftBeehave;
        
        [SerializeField]
        private Animator rightBeehave;

        [SerializeField]
        private Animator Leaves;

        private GameObject leavesObject;

        [SerializeField]
        private InfoBoxDouble infoBoxDouble;

        private Transform bearTransform;

        /// <summary>
        /// Side the bear touches, which also selects the hive that plays the lose animation.
        /// </summary>
        private bool left;

        private bool enabledSelf;

        private bool isWin
        {
            get
            {
                return GameState.CurrentGame.IsDoubleWin;
            }
        }

        private void Awake()
        {
            bearTransform = bear.transform;
            leavesObject = Leaves.gameObject;
        }

        private void SwitchArrowsState()
        {
            arrows.SetActive(!arrows.activeSelf);
        }

        private void OnEnable()
        {
            enabledSelf = true;

            // Fall may have left the bear below the screen, so its height is restored to 0 each
            // time the object is enabled.
            var pos = bearTransform.position;
            pos.y = 0;
            bearTransform.position = pos;

            arrows.SetActive(true);
            Leaves.gameObject.SetActive(false);
            ResetState();
        }

        private void OnDisable()
        {
            enabledSelf = false;
            CancelInvoke();
        }

        private void SetResult(bool win)
        {
            // Builds the animator state name, "LeftTouch" or "RightTouch".
            string a = left ? "Left" : "Right";
            bear.Play(a + "Touch");
            Invoke("PlayHitSound", 0.2f);

            // On a win the hit sound plays at 0.2 s, the win sound at 1 s and the tree moves at
            // 2.5 s; a loss instead runs the hive at 0.5 s, the buzz at 0.7 s, the fall at 2.5 s
            // and the leaves at 2.7 s.
            if (win)
            {
                Invoke("PlayWinSound", 1f);
                bear.SetBool("Win", true);
                Invoke("TreeMove", 2.5f);
            }
            else
            {
                bear.SetBool("Lose", true);
                Invoke("PlayLoseSound", 0.7f);
                Invoke("StartLoseBeehaveAnimations", 0.5f);
                Invoke("BearFall", 2.5f);
                Invoke("LeavesAnimation", 2.7f);
            }
        }

        public override Sprite RedThrow()
        {
            // Red touches left on a win and right on a loss; BlackThrow mirrors this, so black
            // with a win touches right.
            left = isWin;
            SetResult(isWin);

            return null;
        }

        public override Sprite BlackThrow()
        {
            left = !isWin;
            SetResult(isWin);

            return null;
        }

        private void TreeMove()
        {
            tree.Move();
        }

        private void StartLoseBeehaveAnimations()
        {
            (left ? leftBeehave : rightBeehave).Play("Lose");
        }

        private void LeavesAnimation()
        {
            leavesObject.SetActive(true);
            Leaves.Play("Leaves");
        }

        private void DoubleNextStepMessage()
        {
            bear.SetBool("Win", false);
            bear.SetBool("Lose", false);
            leavesObject.SetActive(false);

            // The arrows start toggling after 1 s, or after 3 s while this component is enabled,
            // then flip every second until OnMadeChoice cancels them.
            float invoke_time = 1f;

            if (enabledSelf)
            {
                invoke_time = 3f;
                bear.SetBool("Win", false);
            }

            InvokeRepeating("SwitchArrowsState", invoke_time, 1f);
        }

        public override void ResetState()
        {
            bear.Play("Static");
            leftBeehave.SetTrigger("Reset");
            rightBeehave.SetTrigger("Reset");
        }

        private void BearFall()
        {
            StartCoroutine(Fall());
        }

        /// <summary>
        /// Moves the bear down 3 units per second until its y is at or below -3.
        /// </summary>
        private System.Collections.IEnumerator Fall()
        {
            while(bearTransform.position.y > -3f)
            {
                yield return new WaitForEndOfFrame();
                var pos = bearTransform.position;
                pos.y -= 3f * Time.deltaTime;
                bearTransform.position = pos;
            }
        }

        /// <summary>
        /// Stops the arrow blinking and hides the arrows whichever phase the toggle was in.
        /// </summary>
        public void OnMadeChoice()
        {
            CancelInvoke("SwitchArrowsState");
            arrows.SetActive(false);
            infoBoxDouble.ResetState();
        }

        private void PlayHitSound()
        {
            SoundManager.Instance.Play("risk:hit");
        }

        private void PlayLoseSound()
        {
            SoundManager.Instance.Play("risk:buzz");
        }

        private void PlayWinSound()
        {
            SoundManager.Instance.Play("risk:win");
        }

        private void PlayNextSound()
        {
            SoundManager.Instance.Play("risk:next");
        }
    }
}
