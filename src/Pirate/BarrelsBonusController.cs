/*
 * Runs a dice-and-barrels bonus round. A die click sends one server request and input stays
 * blocked until ResetState. The result sets both dice, steps the barrels, and either adds a gem
 * and re-arms the dice or, when no lives remain, plays the score animation and ends the bonus.
 * Delays are timed with the duration returned by Barrels.SelectBarrel.
 */
using UnitySlot;
using UnityEngine;

namespace Pirate
{
    public class BarrelsBonusController : MonoBehaviour
    {
        [SerializeField]
        private BonusChanger bonusChanger;

        private Animator currentDice;

        [SerializeField]
        private Animator selector;

        [SerializeField]
        private Animator gems;

        [SerializeField]
        private Animator cannon;

        [SerializeField]
        private Barrels barrels;

        [SerializeField]
        private Animator rightDice;

        [SerializeField]
        private Animator leftDice;

        [SerializeField]
        private Sprite[] gemsNumberSprites;

        [SerializeField]
        private SpriteRenderer[] gemsNumberRenderers;

        private int[] gemNumbers;

        [SerializeField]
        private BonusWinAnimation[] winAnimations;

        private double startScore;

        private int lastSymbol;

        /// <summary>
        /// The names of these values are used as the gems animation state and the barrel trigger,
        /// so renaming one breaks those animations.
        /// </summary>
        enum JewelColors
        {
            Green,
            Blue,
            Red,
            Silver
        }

        /// <summary>
        /// Adds one gem of lastSymbol: plays its animation, raises that win animation's Coef and
        /// Score, and shows the next number sprite. The info bar is set back to the value it had
        /// when the bonus opened.
        /// </summary>
        private void PlayGemsAnimations()
        {
            var color = ColorFromReward(lastSymbol);
            gems.Play(color);
            winAnimations[lastSymbol].Coef++;
            CommonHelper.SlotMenuInfoBar.Win = startScore;
            winAnimations[lastSymbol].Score += GameState.BonusGame.Score;
            gemsNumberRenderers[lastSymbol].sprite = gemsNumberSprites[++gemNumbers[lastSymbol]];
        }
        
        void Awake()
        {
            // Awake runs before OnEnable, so this array exists for the first reset; its length
            // also sets how many winAnimations entries OnEnable and Update touch.
            gemNumbers = new int[gemsNumberRenderers.Length];
        }

        /// <summary>
        /// Records the info bar win at bonus start, sets every gem counter, sprite and win
        /// animation to zero, and re-arms the dice.
        /// </summary>
        void OnEnable()
        {
            if (CommonHelper.SlotMenuInfoBar != null)
            {
                startScore = CommonHelper.SlotMenuInfoBar.Win;
            }
            
            for (int i = 0; i < gemNumbers.Length; ++i)
            {
                gemNumbers[i] = 0;
                gemsNumberRenderers[i].sprite = gemsNumberSprites[0];
                winAnimations[i].Score = 0;
                winAnimations[i].Coef = 0;
            }
            winScoreAnimationPlaying = false;
            ResetState();
        }

        private bool winScoreAnimationPlaying;

        /// <summary>
        /// Sends PlayWinAnimationMessage to this object and its children, then switches Update to
        /// showing each animation's Coef.
        /// </summary>
        private void StartScoreAnimation()
        {
            winScoreAnimationPlaying = true;
            BroadcastMessage("PlayWinAnimationMessage", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// A negative symbol maps to an empty string, which Barrels treats as a loss; 0 maps to
        /// "Green" and 3 to "Silver".
        /// </summary>
        private string ColorFromReward(int symbol)
        {
            if (symbol < 0)
            {
                return string.Empty;
            }
            else
            {
                return ((JewelColors)symbol).ToString();
            }
        }

        void Update()
        {
            if (winScoreAnimationPlaying)
            {
                for (int i = 0; i < gemNumbers.Length; ++i)
                {
                    gemsNumberRenderers[i].sprite = gemsNumberSprites[winAnimations[i].Coef];
                }
            }
        }

        private bool inputBlocked;

        /// <summary>
        /// A second click before ResetState is ignored. The chosen die shows the server's roll and
        /// the other die shows a random 1 to 6 (Range's upper bound is exclusive). BonusGame.Symbol
        /// 0 becomes −1, which means no reward colour.
        /// </summary>
        public void SendRequest(Animator diceAnimator)
        {
            if (inputBlocked)
            {
                return;
            }
            inputBlocked = true;

            ServerHelper.SafeBonusGame(() =>
            {
                SoundManager.Instance.Play("bonus:barrel:dice:stop");
                var symbol = GameState.BonusGame.Symbol - 1;
                lastSymbol = symbol;
                var next = rightDice;
                if (diceAnimator == rightDice)
                {
                    selector.Play("right");
                    next = leftDice;
                }
                else
                {
                    selector.Play("left");
                }
                diceAnimator.SetBool("Active", true);
                diceAnimator.SetInteger("Dice", GameState.BonusGame.Dice);
                next.SetInteger("Dice", UnityEngine.Random.Range(1, 7));
                var t = barrels.SelectBarrel(GameState.BonusGame.Dice, ColorFromReward(symbol));                
                if (GameState.BonusGame.Lives == 0)
                {
                    // Invoke works by method name, so renaming these methods silently breaks the
                    // timing. With t = 3.5 the score animation starts at 3.5 s and the bonus ends
                    // at 9 s.
                    Invoke("StartScoreAnimation", t);
                    Invoke("BonusGameEnded", t + 5.5f);
                }
                else
                {
                    Invoke("PlayGemsAnimations", t);
                    SoundManager.Instance.Play("bonus:barrel:gun");
                    cannon.Play("CannonShot");
                    // Input unlocks 1 s after the barrels finish, once the gem animation has
                    // started.
                    Invoke("ResetState", t + 1f);
                }
            }, () =>
            {
                // Drops any pending delayed calls before ending the bonus, so none of them runs
                // afterwards.
                CancelInvoke();
                BonusGameEnded();
            }, "safe");
        }

        /// <summary>
        /// Unblocks input, returns the selector to its choice state, and clears and rolls both dice
        /// again.
        /// </summary>
        public void ResetState()
        {
            inputBlocked = false;
            selector.Play("choice");
            rightDice.SetBool("Active", false);
            rightDice.SetInteger("Dice", 0);
            leftDice.SetBool("Active", false);
            leftDice.SetInteger("Dice", 0);
            rightDice.SetTrigger("Roll");
            leftDice.SetTrigger("Roll");
        }

        public void BonusGameEnded()
        {
            bonusChanger.EndBonus();
        }
    }
}
