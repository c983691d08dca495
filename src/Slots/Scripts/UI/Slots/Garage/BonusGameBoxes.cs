/*
 * Runs a pick-a-box bonus round. Each click sends a server request, the response adds its score to
 * winTotal, and OpenSelectedBox reveals the item the server chose. Items SAW through WRENCH fill
 * one of three red columns, and a column reaching five items is paid into the win bar by
 * ClearRedColumn. When BonusIsOver reports the end, or the last closed box has been opened,
 * GameOverAnimation counts the shown coefficients into the win bar and ends the bonus. Colliders
 * are switched off from a click until the reveal finishes.
 */
using System.Collections;
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class BonusGameBoxes : BonusGameBase
    {
        #region CONSTANTS

        public const int SYMBOL_INDEX = 8;
        private const int COUNT_ACCUM_ITEMS = 3;
        private const int ACCUM_ITEM_LIMIT = 5;

        #endregion

        #region Variables

        [SerializeField]
        private Animator[] closedBoxes;

        [SerializeField]
        private Animator[] openedBoxes;

        /// <summary>
        /// Parallel to closedBoxes and colliders by index. An entry becomes true once its box is
        /// clicked this round, which keeps its collider off and lets GameOverAnimation count its
        /// coefficient.
        /// </summary>
        [SerializeField]
        private bool[] openedBoxesFlags;

        [SerializeField]
        private Animator[] redColumns;

        [SerializeField]
        private GameObject[] redColumnsBase;

        [SerializeField]
        private SpriteNumber[] redCoeffs;

        [SerializeField]
        private SpriteNumber[] redColumnPrizes;

        // selected box index
        private int selectedBox = -1;

        // server selectBox request count
        private int selectBoxCounter;

        // win before open first box
        private double preWin;

        private double winTotal;

        // win current
        private double winTotalCurrent;

        // accumulated wins data
        private static int[] accumulatedWins = new[] { 0, 0, 0 };
        /// <summary>
        /// These arrays hold the per-column item count, score sum and coefficient sum, indexed 0 to
        /// 2 like redColumns. Being static, they are shared by every instance and survive Init, so
        /// a partly filled column carries into the next bonus round. ClearData in Awake zeroes all
        /// columns, and ClearRedColumn zeroes one.
        /// </summary>
        private static double[] accumulatedWinsValues = new[] { 0d, 0d, 0d };
        private static double[] accumulatedWinsValuesCoeff = new[] { 0d, 0d, 0d };
        // permanent arrow positions index
        private readonly int[] accumIndexes = new[] { 2, 1, 0 };
        // store last COP box index - some need for animation
        private int lastCopIndex = -1;

        #endregion

        #region UnityEngine lifecycle

        private void Awake()
        {
            // Clears the static columns first, so SetupForUserWaiting shows them empty.
            ClearData();
            SetupForUserWaiting();
        }

        #endregion

        #region Interface impl

        public override void Init()
        {
            base.Init();

            // The win already on the bar is the base. winTotal then gains each server score and
            // winTotalCurrent gains each paid red column; the animations move the bar between
            // these values.
            preWin = CommonHelper.SlotMenuInfoBar.Win;
            winTotal = preWin;
            winTotalCurrent = preWin;
            ReelsInfoBoxController.AfterBonusBoxesFlag = true;

            for (int j = 0; j < openedBoxesFlags.Length; j++)
            {
                openedBoxesFlags[j] = false;
            }
            for (int i = 0; i < closedBoxes.Length; i++)
            {
                closedBoxes[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < openedBoxes.Length; i++)
            {
                openedBoxes[i].SetInteger("state", -1);
                openedBoxes[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < redCoeffs.Length; i++)
            {
                redCoeffs[i].gameObject.SetActive(false);
            }
            // Restarting the counter resets the all-boxes-opened test in OpenSelectedBox and
            // ClearRedColumn.
            selectBoxCounter = 0;
            lastCopIndex = -1;

            SetupForUserWaiting();
        }

        #endregion

        #region Logic

        // Setup state for waiting user action
        private void SetupForUserWaiting()
        {
            selectedBox = -1;
            SetEnableColliders(true);
            // Hide opened colliders
            for (int i = 0; i < colliders.Length; i++)
            {
                // Relies on colliders and openedBoxesFlags sharing index order; boxes already
                // opened stay unclickable.
                colliders[i].enabled = !openedBoxesFlags[i];
            }
            // Init red arrow accumulated wins
            for (int i = 0; i < COUNT_ACCUM_ITEMS; i++)
            {
                // The column animator state is its item count, 0 to 5, and its base is shown only
                // while the column holds something.
                redColumns[i].SetInteger("state", GetAccumulatedWins(i));
                redColumnsBase[i].SetActive(GetAccumulatedWins(i) > 0);
            }
        }

        /// <summary>
        /// Clear data
        /// </summary>
        private void ClearData()
        {
            ClearAccumulatedWins();
            ClearAccumulatedWinsValues();
            ClearAccumulatedWinsValuesCoeff();
        }

        #region Accumulated wins implements

        private void ClearAccumulatedWins()
        {
            accumulatedWins = new[] { 0, 0, 0 };
        }

        private int GetAccumulatedWins(int index)
        {
            return accumulatedWins[index];
        }

        private void SetAccumulatedWins(int index, int value)
        {
            accumulatedWins[index] = value;
        }

        private void ClearAccumulatedWinsValues()
        {
            accumulatedWinsValues = new[] { 0d, 0d, 0d };
        }

        private double GetAccumulatedWinsValues(int index)
        {
            return accumulatedWinsValues[index];
        }

        private void SetAccumulatedWinsValues(int index, double value)
        {
            accumulatedWinsValues[index] = value;
        }

        private void ClearAccumulatedWinsValuesCoeff()
        {
            accumulatedWinsValuesCoeff = new[] { 0d, 0d, 0d };
        }

        private double GetAccumulatedWinsValuesCoeff(int index)
        {
            return accumulatedWinsValuesCoeff[index];
        }

        private void SetAccumulatedWinsValuesCoeff(int index, double value)
        {
            accumulatedWinsValuesCoeff[index] = value;
        }

        #endregion

        #endregion

        #region Box open and animation logic

        /// <summary>
        /// Open selected box
        /// </summary>
        private IEnumerator OpenSelectedBox()
        {
            closedBoxes[selectedBox].gameObject.SetActive(false);
            openedBoxes[selectedBox].gameObject.SetActive(true);

            // Firing the Reset trigger and setting state -1 first makes the item value restart the
            // reveal, even if the animator was left in an earlier state.
            openedBoxes[selectedBox].SetTrigger("Reset");
            openedBoxes[selectedBox].SetInteger("state", -1);

            int itemState = GameState.BonusGame.Item;
            openedBoxes[selectedBox].SetInteger("state", itemState);

            // Remembering the STOP box keeps GameOverAnimation from counting down that box's
            // coefficient.
            if (itemState == (int)Item.STOP)
            {
                lastCopIndex = selectedBox;
            }
            else
            {
                lastCopIndex = -1;
            }

            SoundManager.Instance.Play("bonus:selectbox:open");

            // When the server reports the bonus over, the coefficient and the columns are skipped
            // and the round ends after one second.
            if (BonusIsOver(false))
            {
                yield return new WaitForSeconds(1f);
                StartCoroutine(GameOverAnimation());
                yield break;
            }

            // Wait while animation continued
            yield return new WaitForSeconds(3f);

            // Setup coeff value
            redCoeffs[selectedBox].gameObject.SetActive(true);
            redCoeffs[selectedBox].Value = GameState.BonusGame.Coef;

            SoundManager.Instance.Play("bonus:selectbox:redrectplus");

            int gameStateItem = GameState.BonusGame.Item;

            // Items 1 to 3 map through accumIndexes: SAW goes to column 2, SLEDGE_HAMMER to column
            // 1 and WRENCH to column 0.
            if (gameStateItem >= (int)Item.SAW && gameStateItem <= (int)Item.WRENCH) // increment red column
            {
                int accumIndex = accumIndexes[gameStateItem - 1];
                SetAccumulatedWins(accumIndex, GetAccumulatedWins(accumIndex) + 1);
                SetAccumulatedWinsValues(accumIndex, GetAccumulatedWinsValues(accumIndex) + GameState.BonusGame.Score);
                SetAccumulatedWinsValuesCoeff(accumIndex, GetAccumulatedWinsValuesCoeff(accumIndex) + GameState.BonusGame.Coef);
                redColumnPrizes[accumIndex].Value = GetAccumulatedWinsValuesCoeff(accumIndex);
                redColumns[accumIndex].SetInteger("state", GetAccumulatedWins(accumIndex));

                if (GetAccumulatedWins(accumIndex) == ACCUM_ITEM_LIMIT)    // Red column is full
                {
                    SetAccumulatedWinsValues(accumIndex, GameState.BonusGame.Score);

                    LogUtil.D("Total bet - " + CommonHelper.SlotMenuInfoBar.BetSum);
                    // Only the part of the score beyond Coef times BetSum is added. Example: Score
                    // 50, Coef 3 and BetSum 10 add 20 to winTotalCurrent.
                    var winCurrent = GameState.BonusGame.Score - GameState.BonusGame.Coef * CommonHelper.SlotMenuInfoBar.BetSum;
                    winTotalCurrent += winCurrent;

                    StartCoroutine(ClearRedColumn(accumIndex));
                    // ClearRedColumn takes over the rest of this step, including the choice
                    // between waiting for a click and ending the round.
                    yield break;
                }
            }

            // Each click opens one box, so once the counter reaches the number of boxes no pick is
            // left.
            if (selectBoxCounter < closedBoxes.Length) // Have a some opened boxed - continue
            {
                SetupForUserWaiting();
            }
            else
            {
                StartCoroutine(GameOverAnimation());
            }
        }

        // Clear accumulated red column
        private IEnumerator ClearRedColumn(int column)
        {
            SoundManager.Instance.Play("bonus:selectbox:redrectmax");

            yield return new WaitForSeconds(1f);

            // Starts from winTotalCurrent as it stood before the amount added in OpenSelectedBox,
            // so the bar rises by exactly that amount.
            double winFirstValue = winTotalCurrent - (GameState.BonusGame.Score -
                                                      GameState.BonusGame.Coef * CommonHelper.SlotMenuInfoBar.BetSum);
            double winLastValue = winTotalCurrent;

            double firstValue = redColumnPrizes[column].Value;
            // Runs twenty-one steps of 0.1 s. After the first step the prize shows 20/21 of its
            // value and the bar has made 1/21 of its rise; after the last step the prize is 0 and
            // the rise is complete.
            ulong valToZero = 21;
            while (valToZero > 0)
            {
                valToZero--;
                redColumnPrizes[column].Value = firstValue * valToZero / 21d;
                CommonHelper.SlotMenuInfoBar.Win = winFirstValue + ((winLastValue - winFirstValue) * (21 - valToZero)) / 21;
                yield return new WaitForSeconds(0.1f);
                SoundManager.Instance.Play("bonus:movenums");
            }
            // Pins the bar to winLastValue whatever rounding the loop produced.
            CommonHelper.SlotMenuInfoBar.Win = winLastValue;
            // Clear values
            yield return new WaitForSeconds(1f);

            // Zeroes only this column; the other columns keep their progress.
            SetAccumulatedWins(column, 0);
            SetAccumulatedWinsValues(column, 0);
            SetAccumulatedWinsValuesCoeff(column, 0);

            if (selectBoxCounter < closedBoxes.Length) // Have a some opened boxed - continue
            {
                SetupForUserWaiting();
            }
            else
            {
                StartCoroutine(GameOverAnimation());
            }
        }

        private IEnumerator GameOverAnimation()
        {
            yield return new WaitForSeconds(0.2f);
            SoundManager.Instance.Play("bonus:selectbox:lose");

            double fromWinValue = winTotalCurrent;
            double toWinValue = winTotal;
            // The denominator is the sum of every redCoeffs value. Example: shown values 3 and 2
            // with the rest 0 give five steps, each moving the bar a fifth of the way from
            // winTotalCurrent to winTotal.
            double iterations = 0;

            for (int i = 0; i < redCoeffs.Length; i++)
            {
                iterations += redCoeffs[i].Value;
            }

            int counter = 0;
            for (int i = 0; i < redCoeffs.Length; i++)
            {
                if (!openedBoxesFlags[i])
                {
                    continue;
                }

                if (lastCopIndex == i)
                {
                    continue;
                }

                // Counts this coefficient down by 1 per 0.1 s step, so a value of 3 takes three
                // steps.
                double valToZero = redCoeffs[i].Value;
                while (valToZero > 0)
                {
                    valToZero--;
                    counter++;
                    redCoeffs[i].Value = valToZero;
                    CommonHelper.SlotMenuInfoBar.Win = fromWinValue + ((toWinValue - fromWinValue) * counter / iterations);
                    yield return new WaitForSeconds(0.1f);
                    SoundManager.Instance.Play("bonus:movenums");
                }
            }
            // Pins the bar to winTotal whatever fraction the loop reached.
            CommonHelper.SlotMenuInfoBar.Win = winTotal;
            yield return new WaitForSeconds(1f);

            CommonHelper.SlotController.BonusGameEnded();
        }

        #endregion

        #region Server requests

        /// <summary>
        /// Server selectBox request response handler
        /// </summary>
        /// <param name="bonusGameState">Server response</param>
        private void OnServerRequestResponse(BonusGameState bonusGameState)
        {
            // The score is added before the reveal starts, so winTotal already holds the target
            // that GameOverAnimation counts toward.
            winTotal += bonusGameState.Score;
            LogUtil.D("Prewin: " + preWin + ", CurScore: " + bonusGameState.Score + ", TotalWinCurrent: " + winTotalCurrent + ", WinTotal: " + winTotal);

            StartCoroutine(OpenSelectedBox());
        }

        /// <summary>
        /// Send select box request
        /// </summary>
        private void SendRequestToServer()
        {
            // Success continues at OnServerRequestResponse; the lambda ends the bonus game through
            // the slot controller.
            RequestSafeGameStep(ServerHelper.SafeBonusGame, OnServerRequestResponse, () => CommonHelper.SlotController.BonusGameEnded(), "selectbox");
        }

        #endregion

        #region Click handlers

        private void OnPressed(int i)
        {
            SetEnableColliders(false);
            selectedBox = i;
            // The box is marked before the request, so SetupForUserWaiting keeps it disabled and
            // GameOverAnimation includes it.
            openedBoxesFlags[i] = true;
            selectBoxCounter++;
            SendRequestToServer();
        }

        private void OnPressed1()
        {
            OnPressed(0);
        }

        private void OnPressed2()
        {
            OnPressed(1);
        }


        private void OnPressed3()
        {
            OnPressed(2);
        }


        private void OnPressed4()
        {
            OnPressed(3);
        }


        private void OnPressed5()
        {
            OnPressed(4);
        }
        #endregion

        #region Inner enums

        /// <summary>
        /// These values mirror GameState.BonusGame.Item as compared in OpenSelectedBox.
        /// </summary>
        private enum Item
        {
            UNKNOWN = -1,
            STOP = 0,
            SAW = 1,
            SLEDGE_HAMMER = 2,
            WRENCH = 3,
            CLOCK = 4,
            HAMMER = 5,
            JACKSCREW = 6,
            FLASHLIGHT = 7,
            GEAR = 8,
        }

        #endregion
    }
}
