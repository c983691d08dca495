/*
 * Switches the reels info box between display states by activating the one stateObjects entry
 * whose index equals the state's value, in reaction to spin, win, bonus and win-lines-completed
 * messages. When a spin ends with exactly two lock symbols, it holds GameState.CurrentGame.IsDone
 * false, counts a super key and runs a three-second lock animation before going to the double
 * prompt or idle. A one-second delay after a win line leads to the double prompt, and
 * cannotChangeState freezes the display while disabled and for 0.1 seconds after enabling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;
using System.Collections;
using Random = UnityEngine.Random;

namespace Slots.Scripts.UI.Slots.Garage
{
    public class ReelsInfoBoxController : MonoBehaviour
    {
        /// <summary>
        /// Read on enable and on the next spin, which clears it; when set, those pick Spin or
        /// SpinAfterBonusBoxes instead of Idle or Spin.
        /// </summary>
        public static bool AfterBonusBoxesFlag;
        private SlotController _sc;
        public UILabel LineNumberLabel;
        public UILabel LineScoreLabel;

        [SerializeField]
        private GameObject[] stateObjects;

        private State prevState;

        private enum State
        {
            /// <summary>
            /// Unknown matches no array index, so setting it hides every state object.
            /// </summary>
            Unknown = -1,
            Idle,
            Spin,
            WinLine,
            Double,
            BonusLock,
            SelectKeyPlusOneSuperLock,  // гномик дает замочек, летит к крысам - добавляется еще бонус игра. То есть высветилось 2 замочка и еще один бонус
            SpinAfterBonusBoxes,            
            Count
        }

        private bool cannotChangeState = false;

        /// <summary>
        /// True from a win line until the double prompt shows; Animate2Locks checks it to end on
        /// the prompt, and it is true only while timer holds the delay set by WinMessage.
        /// </summary>
        private bool showTakeOrWin = false;

        void Awake()
        {
            BonusGameKeys.ClearDoubleKeysCounter();
        }

        void OnEnable()
        {
            SoundManager.Instance.Stop("bonus:selectkey:ticktack");
            StartCoroutine(InfoBoxToIdle());
        }

        void OnDisable()
        {
            // Hiding comes before the lock, since SetState ignores calls while cannotChangeState
            // is set.
            SetState(State.Unknown);

            cannotChangeState = true;
        }

        IEnumerator InfoBoxToIdle()
        {
            // On a re-enable the lock set in OnDisable is still on, so this hide is skipped and
            // the objects stay as OnDisable hid them.
            SetState(State.Unknown);

            yield return new WaitForSeconds(0.1f);
            cannotChangeState = false;
            if (CommonHelper.SlotMenuInfoBar != null && CommonHelper.SlotMenuInfoBar.Win != 0 && GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                SetState(State.Double);
            }
            else
            {
                SetState(AfterBonusBoxesFlag ? State.Spin : State.Idle);
            }
        }

        void Start()
        {
            SetState(State.Idle);
        }

        public void SpinMessage()
        {
            StopCoroutine(Animate2Locks());
            SoundManager.Instance.Stop("main:win:iconkey2");

            CommonHelper.SlotController.SlotReelsManager.AnimateBonusCells(false);

            if (prevState == State.Double)
            {
                SetState(State.Idle);
            }
            else
            {
                SetState(AfterBonusBoxesFlag ? State.SpinAfterBonusBoxes : State.Spin);
            }
            AfterBonusBoxesFlag = false;
        }

        public void ShowWinLinesCompletedMessage()
        {
            if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
                return;

            // Counts the reel symbols equal to BonusGameKeys.SYMBOL_INDEX; e.g. exactly two of
            // them anywhere on the reels take the lock path, while one or three do not.
            int countKeyBonuses = GameState.CurrentGame.ReelSymbols.FindAll(delegate(int i) { return i == BonusGameKeys.SYMBOL_INDEX; }).Count;
            if (countKeyBonuses == 2)
            {
                // IsDone stays false until Animate2Locks sets it back, and
                // ReelsForegroundsController, which polls IsDone, shows its reels-not-stopped
                // objects meanwhile.
                GameState.CurrentGame.IsDone = false;
            }
            StartCoroutine(ShowWinLinesCompletedMessageCoroutine(countKeyBonuses));
        }

        // countLockSymbols is of the spin that sent the message: the next may start during the wait.
        IEnumerator ShowWinLinesCompletedMessageCoroutine(int countLockSymbols)
        {
            if (GameState.CurrentGame.WinLines.Count > 0)
                yield return new WaitForSeconds(0.9f);

            if (countLockSymbols == 2)
            {
                // The pending take-or-win delay is stopped so the prompt waits for the end of
                // Animate2Locks instead.
                if (timer != null)
                {
                    timer.Stop();
                }

                BonusGameKeys.IncSuperKeyCounter();
                StartCoroutine(Animate2Locks());
            }
            else if (CommonHelper.SlotMenuInfoBar != null && CommonHelper.SlotMenuInfoBar.Win != 0 && GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                SetState(State.Double);
            }
            else
            {
                SetState(State.Idle);
            }
        }

        IEnumerator Animate2Locks()
        {
            SetState(State.SelectKeyPlusOneSuperLock);

            CommonHelper.SlotController.SlotLinesManager.ResetState();
            CommonHelper.SlotController.SlotLinesManager.HideAllLines();

            yield return new WaitForSeconds(0.1f);
            SoundManager.Instance.Play("main:win:iconkey2");

            // A one-entry super-game list with keyword selectkey exists only around
            // AnimateBonusCells(true) and is emptied right after, leaving an empty list for the
            // Count checks in this class.
            GameState.CurrentGame.CurrentSuperGames = new List<BonusGameData>();
            GameState.CurrentGame.CurrentSuperGames.Add(new BonusGameData());
            GameState.CurrentGame.CurrentSuperGames[0].Keyword = "selectkey";
            CommonHelper.SlotController.SlotReelsManager.AnimateBonusCells(true);

            GameState.CurrentGame.CurrentSuperGames.Clear();

            // The lock animation runs for three seconds before the cells stop and the winning line
            // shows again.
            yield return new WaitForSeconds(3);
            CommonHelper.SlotController.SlotReelsManager.AnimateBonusCells(false);

            GameState.CurrentGame.IsDone = true;
            CommonHelper.SlotController.SlotLinesManager.ShowWinningLine();
            if (showTakeOrWin)
            {
                ShowTakeOrWin();
            }
            else
            {
                SetState(State.Idle);
            }
        }

        public void BonusMessage()
        {
            // Reads the first super game, so the list must hold at least one entry when this
            // message arrives; keywords other than selectbox and selectkey do nothing.
            if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "selectbox")
            {
                SoundManager.Instance.Play("main:win:iconbox");
            }
            else if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "selectkey")
            {
                SoundManager.Instance.Play("main:win:iconlock");
                SetState(State.Spin);
            }
        }

        public void WinMessage(WMWinInfo info)
        {
            SetState(State.WinLine);
            LineNumberLabel.text = info.line.ToString();
            LineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);
            if (timer != null)
            {
                timer.Stop();
            }
            timer = gameObject.AddDelayedActionToObject(new TimeSpan(0, 0, 1), OnTakeOrWinDelay);
            showTakeOrWin = true;
        }

        private void OnTakeOrWinDelay(object s, EventArgs e)
        {
            ShowTakeOrWin();
        }

        ExecuteOnTime timer = null;

        private void ShowTakeOrWin()
        {
            timer.Stop();
            timer = null;
            SetState(State.Double);
            showTakeOrWin = false;
        }

        void SetState(State state)
        {
           
            if (cannotChangeState)
                return;
            for (int i = 0; i < stateObjects.Length; i++)
            {
                if (stateObjects[i] != null)
                {
                    stateObjects[i].SetActive(i == (int)state);
                }
            }
            
            prevState = state;
            LogUtil.D("[ReelsInfoBoxController] current state => " + prevState);
        }
    }

}
