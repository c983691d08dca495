/*
 * A selectable hive in the safe bonus game that plays win or lose animations and shows its
 * coefficient on a label, revealed one second after a win.
 */
using UnityEngine;

namespace SweetLife
{
    public class SafeBeehive : MonoBehaviour
    {
        // Позиция улья, куда надо перемещать персонажа 
        public Vector3 Position { get; private set; }

        [SerializeField]
        private int index;

        private Animator animator;

        [SerializeField]
        private UILabel score;

        [SerializeField]
        private BonusWinAnimation scoreAnimation;

        void Start()
        {
            // Position stays zero until Start runs, then holds the local position at that moment.
            Position = transform.localPosition;
            animator = GetComponent<Animator>();
        }

        private void OnEnable()
        {
            // Hidden on each enable so the label from an earlier win does not carry over.
            score.gameObject.SetActive(false);
        }

        public void ResetScore()
        {
            scoreAnimation.Score = 0;
            scoreAnimation.Coef = 0;
        }

        public int GetIndex()
        {
            return index;
        }

        public void PlayWin(double score, int coef)
        {
            scoreAnimation.Score = score;
            scoreAnimation.Coef = coef;

            animator.Play("Win");
            Invoke("ActivateScore", 1);
        }

        /// <summary>
        /// The label text follows scoreAnimation.Coef every frame, so after ResetScore it shows 0
        /// without further calls.
        /// </summary>
        private void Update()
        {
            score.text = scoreAnimation.Coef.ToString();
        }

        private void ActivateScore()
        {
            score.gameObject.SetActive(true);
        }

        public void PlayLose()
        {
            animator.Play("Lose");
        }
    }
}
