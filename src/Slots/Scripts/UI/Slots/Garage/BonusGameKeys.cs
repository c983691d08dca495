/*
 * Runs a key bonus round of five locks. In each round the player picks one of two boxes or spends
 * a super key, and the server response sets the lock's coefficient. OnServerRequestResponse adds
 * the score to winTotal and starts OpenSelectedBox, which opens locks[currentLock] and then waits
 * for the next pick. After the fifth lock it runs OpenGates with a car prize countdown instead. If
 * BonusIsOver reports the end first, GameOverAnimation counts the opened coefficients into the win
 * bar. A static count of double keys decides whether the super key is offered and is reset when
 * the key is used.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class BonusGameKeys : BonusGameBase
    {
        #region CONSTANTS

        public const int SYMBOL_INDEX = 9;
        public const int LOCKS_COUNT = 5;
        public const int DOUBLE_KEYS_FOR_SUPER_KEY = 9;

        #endregion

        #region Variables

        [SerializeField]
        private Animator[] boxes; // two boxes

        [SerializeField]
        private Animator[] locks; // five locks

        [SerializeField]
        private SpriteNumber[] coeffNumbers; // coeff spritearray

        [SerializeField]
        private GameObject[] inviteObjects; // objects for choose message

        [SerializeField]
        private Transform inviteBlock; // rotary block of messages for invite choose boxes 

        /// <summary>
        /// Needs an entry for every currentLock value that SetupForUserWaiting reaches, 0 to
        /// LOCKS_COUNT - 1.
        /// </summary>
        [SerializeField]
        private Transform[] inviteBlockPositions; // invite block positons on screen

        [SerializeField]
        private GameObject[] pressButtonsTitles; // titles for buttons

        [SerializeField]
        private Animator gates; // gates animator

        [SerializeField]
        private GameObject[] cars; // cars - red or blue

        [SerializeField]
        private UILabel prizeWinValue; // car win display

        [SerializeField]
        private GameObject superKey;

        /// <summary>
        /// Static, so the count is shared by all instances and lasts across bonus rounds.
        /// </summary>
        public static int DoubleKeysCounter = 0;
        #endregion

        #region Public class methods

        /// <summary>
        /// Increment super key counter == called when player has two double keys 
        /// </summary>
        public static void IncSuperKeyCounter()
        {
            // Capped at DOUBLE_KEYS_FOR_SUPER_KEY + 1: from 9 it goes to 10, and further calls
            // keep it at 10.
            SetDoubleKeysCounter(GetDoubleKeysCounter() + 1);
            if (GetDoubleKeysCounter() > DOUBLE_KEYS_FOR_SUPER_KEY)
            {
                SetDoubleKeysCounter(DOUBLE_KEYS_FOR_SUPER_KEY + 1);
            }
        }

        /// <summary>
        /// Clear save counter
        /// </summary>
        public static void ClearDoubleKeysCounter()
        {
            DoubleKeysCounter = 0;
        }

        /// <summary>
        /// Get saved count double keys
        /// </summary>
        /// <returns></returns>
        public static int GetDoubleKeysCounter()
        {
            return DoubleKeysCounter;
        }

        private static void SetDoubleKeysCounter(int value)
        {
            DoubleKeysCounter = value;
        }
        #endregion

        #region Public instance methods

        // selected box index
        private int selectedBox = -1;

        // bonus win before open first lock
        private double preWin;

        // win after bonus
        private double winTotal;

        // total coef
        private double coeffTotal;

        // coef before open final lock
        private double winForCarCoeff;

        // win before open final lock
        private double winForCarScore;

        // current oposite lock index
        private int currentLock;

        // using super key info
        private bool useSuperKey;

        /// <summary>
        /// Fix animation
        /// </summary>
        private void OnEnable()
        {
            ResetBoxesState();
        }

        private void ResetBoxesState()
        {
            // Setting state -1 and firing Reset return both box animators to their idle pose
            // before a new pick.
            boxes[0].SetInteger("state", -1);
            boxes[0].SetTrigger("Reset");
            boxes[1].SetInteger("state", -1);
            boxes[1].SetTrigger("Reset");
        }

        /// <summary>
        /// Interface impl
        /// </summary>
        public override void Init()
        {
            base.Init();

            // preWin is the start point for every countdown below, while winTotal gains each
            // server score.
            preWin = CommonHelper.SlotMenuInfoBar.Win;
            winTotal = preWin;

            gates.SetTrigger("Reset");
            gates.SetInteger("state", -1);

            foreach (Animator anim in locks)
            {
                anim.SetInteger("state", -1);
                anim.SetTrigger("Reset");
            }
            gates.GetComponent<Renderer>().enabled = true;

            prizeWinValue.gameObject.SetActive(false);

            // The super key is offered once nine or more double keys are stored.
            superKey.SetActive(GetDoubleKeysCounter() >= DOUBLE_KEYS_FOR_SUPER_KEY);

            // Init counters
            currentLock = 0;
            SetupForUserWaiting();
        }
        #endregion

        #region Animation coroutines

        /// <summary>
        /// Open selected box = need some animation
        /// </summary>
        private IEnumerator OpenSelectedBox()
        {
            if (!useSuperKey)
            {
                // A score of 0 shows the empty-box state 0; any other score shows state 1.
                int state = GameState.BonusGame.Score == 0 ? 0 : 1;
                boxes[selectedBox].SetInteger("state", state);

                SoundManager.Instance.Play("bonus:selectkey:boxopen");
            }
            else
            {
                // With the super key no box was chosen and selectedBox stays -1, so both boxes are
                // simply hidden instead of indexed.
                boxes[0].gameObject.SetActive(false);
                boxes[1].gameObject.SetActive(false);
            }
            // Stops the loop that SetupForUserWaiting started.
            SoundManager.Instance.Stop("bonus:selectkey:ticktack");
            SetVisibleInviteObjects(false);

            // Ends the round without opening a lock; the 2 s wait leaves time for the box
            // animation.
            if (BonusIsOver(false))
            {
                yield return new WaitForSeconds(2f);
                StartCoroutine(GameOverAnimation());
                yield break;
            }
            yield return new WaitForSeconds(1.5f); // wait while opening

            // Changed animation mode
            locks[currentLock].SetInteger("state", 1);
            SoundManager.Instance.Play("bonus:selectkey:openlock");
            // The coefficient goes to the number under the lock just opened, before currentLock
            // advances.
            coeffNumbers[currentLock].Value = GameState.BonusGame.Coef;

            currentLock++;
            
            yield return new WaitForSeconds(3f);
            // Example: after the fifth lock currentLock is 5, so OpenGates runs instead of another
            // pick.
            if (currentLock < LOCKS_COUNT)
            {
                SoundManager.Instance.Play("bonus:selectkey:showwin");
                SetupForUserWaiting();
            }
            else
            {
                StartCoroutine(OpenGates());
            }
        }

        private IEnumerator GameOverAnimation()
        {
            double startWinValue = preWin;
            double endWinValue = winTotal;
            ulong countIterations = 0;
            // Counts only opened locks, and each coefficient is truncated to whole steps for the
            // denominator.
            for (int i = 0; i < currentLock; i++)
            {
                countIterations += (ulong)coeffNumbers[i].Value;
            }
            ulong counter = 0;
            for (int i = 0; i < currentLock; i++)
            {
                double valToZero = coeffNumbers[i].Value;
                while (valToZero > 0)
                {
                    valToZero--;
                    counter++;
                    coeffNumbers[i].Value = valToZero;
                    // Example: coefficients 2 and 3 give five steps, each moving the bar a fifth
                    // of the way from preWin to winTotal.
                    CommonHelper.SlotMenuInfoBar.Win = startWinValue + ((endWinValue - startWinValue) * counter / countIterations);
                    yield return new WaitForSeconds(0.1f);
                    SoundManager.Instance.Play("bonus:movenums");
                }
            }
            // Pins the bar to winTotal whatever fraction the loop reached, including when no lock
            // was opened.
            CommonHelper.SlotMenuInfoBar.Win = endWinValue;
            yield return new WaitForSeconds(1f);

            CommonHelper.SlotController.BonusGameEnded();
        }

        /// <summary>
        /// Animation open gates
        /// </summary>
        private IEnumerator OpenGates()
        {
            // The total bet is lines times the bet per line.
            double bet = CommonHelper.SlotMenuInfoBar.Lines * CommonHelper.SlotMenuInfoBar.Bet;

            coeffNumbers[coeffNumbers.Length - 1].gameObject.SetActive(true);

            double startWinValue = preWin;
            // The first countdown's target is winTotal with the last response's score replaced by
            // its coefficient times the bet. Example: winTotal 500, last score 60, coefficient 4
            // and bet 10 give 480.
            double endWinValue = winTotal - winForCarScore + bet * winForCarCoeff;

            // collect wine for current session
            ulong countIterations = 0;
            for (int i = 0; i < currentLock; i++)
            {
                countIterations += (ulong)coeffNumbers[i].Value;
            }
            ulong counter = 0;
            for (int i = 0; i < currentLock; i++)
            {
                double valToZero = coeffNumbers[i].Value;
                while (valToZero > 0)
                {
                    valToZero--;
                    counter++;
                    coeffNumbers[i].Value = valToZero;
                    CommonHelper.SlotMenuInfoBar.Win = startWinValue + ((endWinValue - startWinValue) * counter / countIterations);
                    yield return new WaitForSeconds(0.1f);
                    SoundManager.Instance.Play("bonus:movenums");
                }
            }

            foreach (SpriteNumber item in coeffNumbers)
            {
                item.gameObject.SetActive(false);
            }
            inviteBlock.gameObject.SetActive(false);

            // random car
            int total = Random.Range(0, 2);
            // Integer Random.Range excludes its upper bound, so total is 0 or 1 and exactly one of
            // the two cars is shown.
            cars[total].SetActive(true);
            cars[1 - total].SetActive(false);

            LogUtil.D("Total bet - " + bet);
            // animation without needing responce from server

            double winCar = 100d;

            prizeWinValue.text = winCar.ToString();

            // Gate state 1 starts the opening, and the prize label appears after the one-second
            // wait.
            gates.SetInteger("state", 1);
            SoundManager.Instance.Play("bonus:selectkey:win");

            yield return new WaitForSeconds(1f); // wait while open gates animation

            prizeWinValue.gameObject.SetActive(true);
            yield return new WaitForSeconds(4f);
            SoundManager.Instance.Play("bonus:selectkey:windone");

            // The second countdown runs from the first countdown's target up to winTotal.
            startWinValue = endWinValue;
            endWinValue = winTotal;

            while (winCar > 0)
            {
                winCar -= 1;
                prizeWinValue.text = winCar.ToString();
                // Example: after the first step winCar is 99 and the bar has moved 1/100 of the
                // way; at 0 it reaches winTotal.
                CommonHelper.SlotMenuInfoBar.Win = startWinValue + ((endWinValue - startWinValue) * (100 - winCar) / 100);
                yield return new WaitForSeconds(0.1f);
                SoundManager.Instance.Play("bonus:movenums");
            }
            CommonHelper.SlotMenuInfoBar.Win = winTotal;
            yield return new WaitForSeconds(1f); // Wait while accumulated car coeff reset                       

            CommonHelper.SlotController.BonusGameEnded();
        }
        #endregion

        #region Misc logic

        /// <summary>
        /// Setup for waiting user starting
        /// </summary>
        private void SetupForUserWaiting()
        {
            selectedBox = -1;
            ResetBoxesState();

            inviteBlock.gameObject.SetActive(true);
            boxes[0].gameObject.SetActive(true);
            boxes[1].gameObject.SetActive(true);

            SetEnableColliders(true);
            SetVisibleInviteObjects(true);

            // Moves the invite to the position for the lock being played.
            inviteBlock.position = inviteBlockPositions[currentLock].position;

            // The first title shows for the first lock and the second title afterwards.
            pressButtonsTitles[0].SetActive(currentLock == 0);
            pressButtonsTitles[1].SetActive(currentLock > 0);

            for (int i = 0; i < coeffNumbers.Length; i++)
            {
                // Only the coefficients of locks already opened are visible.
                coeffNumbers[i].gameObject.SetActive(currentLock > i);
            }
            SoundManager.Instance.Play("bonus:selectkey:ticktack");
        }
        #endregion

        #region Server requests

        /// <summary>
        /// Server selectBox request response handler
        /// </summary>
        /// <param name="bonusGameState">Server response</param>
        private void OnServerRequestResponse(BonusGameState bonusGameState)
        {
            // Only the latest response is kept here; OpenGates uses it to replace the final score
            // with coefficient times bet.
            winForCarScore = bonusGameState.Score;
            winForCarCoeff = bonusGameState.Coef;

            winTotal += bonusGameState.Score;
            coeffTotal += bonusGameState.Coef;

            LogUtil.D("Prewin: " + preWin + ", CurScore: " + bonusGameState.Score + ", WinForCar: " + winForCarScore + ", WinTotal: " + winTotal);
            LogUtil.D("BonusGameState.Score = " + bonusGameState.Score + ", BonusGameState.Coef = " + bonusGameState.Coef + ", BonusGameState.Lives = " + bonusGameState.Lives);

            StartCoroutine(OpenSelectedBox());
        }

        /// <summary>
        /// Send select box request
        /// </summary>
        private void SendRequestToServer(bool pressedSuperKey = false)
        {
            // The flag is set on the shared game state before RequestDoorGameStep runs, and using
            // the super key spends the whole stored count.
            GameState.BonusGame.UseGarageSuperKey = pressedSuperKey;
            useSuperKey = pressedSuperKey;
            if (pressedSuperKey)
            {
                SetDoubleKeysCounter(0);
            }
            LogUtil.D("GameState.BonusGame.UseGarageSuperKey = " + GameState.BonusGame.UseGarageSuperKey);

            // Success continues at OnServerRequestResponse; the lambda ends the bonus game.
            RequestDoorGameStep(ServerHelper.DoorBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "selectkey");
        }
        #endregion

        #region Click processing

        /// <summary>
        /// Click on super key handler
        /// </summary>
        private void OnPressedSuperKey()
        {
            // Colliders go off first, so no box can be clicked while the request runs.
            SetEnableColliders(false);
            SendRequestToServer(true);
            superKey.SetActive(false);
        }

        /// <summary>
        /// Click on box handle
        /// </summary>
        /// <param name="box">box index</param>
        private void OnPressedBox(int box)
        {
            SetEnableColliders(false);
            // selectedBox must be set before the request, because OpenSelectedBox indexes boxes
            // with it.
            selectedBox = box;
            SendRequestToServer();
        }

        private void OnPressedLeftBox()
        {
            OnPressedBox(0);
        }

        private void OnPressedRightBox()
        {
            OnPressedBox(1);
        }
        #endregion

        #region Helpers

        private void SetVisibleInviteObjects(bool enable)
        {
            for (int i = 0; i < inviteObjects.Length; i++)
            {
                inviteObjects[i].SetActive(enable);
            }
        }

        #endregion
    }
}
