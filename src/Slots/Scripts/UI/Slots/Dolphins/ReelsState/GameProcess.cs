/*
 * Runs the normal-mode win flow, using messages forwarded by ReelsMode to update the info box, the
 * info bar win and the view state machine. _WinSymbolsMessage stores a copy of the spin's wins,
 * and each _WinMessage adds its amount, shows that line and plays a sound. After the last win, a
 * spin with fewer than two scatters starts the FixedUpdate cycle, which shows each win line in
 * turn once a second. With two or more scatters, ShowScatters pauses first and then either starts
 * that cycle or switches the mode machine to free games. ResetState on spin start clears the cycle
 * and the total.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.UI.Slots.Shared.StateMachine;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class GameProcess : MonoBehaviour, IStateMachineState, IGameProcess
    {
        /// <summary>
        /// The values are used as state indices in the view state machine.
        /// </summary>
        protected enum ReelsViewState
        {
            Idle,
            ShowWinLine,
            FreeGamesStart,
            FreeGamesEnd,
            ShowLines
        }

        /// <summary>
        /// The values index InfoBox's text keys.
        /// </summary>
        protected enum InfoBoxState
        {
            PlaceYourBets,
            GoodLuck,
            YouWinXCoins,
            FreeSpinXOfY,
            YouWinInFreeGames
        }

        [SerializeField]
        protected IStateMachineContainer stateMachineMode;

        [SerializeField]
        protected IStateMachineContainer stateMachineView;

        [SerializeField]
        protected InfoBox infoBox;

        /// <summary>
        /// Copy of the current spin's wins; it is null when the spin had none, which makes
        /// FixedUpdate reset and stop the cycle.
        /// </summary>
        private List<WMWinInfo> infoListMembered;

        /// <summary>
        /// 0 means the cycle is off; otherwise it holds the Time.time at which the last line was
        /// shown.
        /// </summary>
        private float cycleShowWinLinesTimer;

        private int currentShowWinLine;

        private double totalWin;

        public virtual void _WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            infoListMembered=null;

            if(infoList != null && infoList.Count > 0)
            {
                infoListMembered=new List<WMWinInfo>(infoList);
                var count=infoListMembered.Count;
                if(infoListMembered[count - 1].line == 0) // scatters
                {
                    infoListMembered[count - 1]=DolphinsHelper.CreateScattersWinInfo();
                }
            }
            else
            {
                infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);
            }
        }


        public virtual void _WinMessage(WMWinInfo info)
        {
            // A line-0 message is swapped for the stored scatter entry so the Equals match below
            // can find it; this relies on _WinSymbolsMessage having run first.
            if(info.line == 0)
            {
                info=infoListMembered[infoListMembered.Count - 1];
            }

            totalWin+=info.amount;
            CommonHelper.SlotMenuInfoBar.Win=totalWin;

            var currentWinInfoList=new List<WMWinInfo>();
            // Collects the wins shown so far, up to and including this one; if no entry matches,
            // the whole list is taken.
            foreach(var winInfo in infoListMembered)
            {
                currentWinInfoList.Add(winInfo);
                if(winInfo.Equals(info))
                {
                    break;
                }
            }

            stateMachineView.Result.SetState((int)ReelsViewState.ShowWinLine,info,currentWinInfoList);

            infoBox.SetInfoState((int)InfoBoxState.YouWinXCoins,totalWin);

            currentShowWinLine++;
            // For example, with three wins and one scatter, the third message makes the counter 3,
            // equal to Count, so the cycle starts and shows its first line about a second later;
            // with two or more scatters, ShowScatters handles this instead.
            if(currentShowWinLine == infoListMembered.Count && DolphinsHelper.GetScatterSymbols() < DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES - 1)
            {
                cycleShowWinLinesTimer=Time.time;
                currentShowWinLine=0;
            }

            // Scatter wins always play "main:win3"; other wins use their symbol count, so four
            // symbols play "main:win4".
            var winLines=info.line == -1 ? DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES : info.winLinesCount;
            var sound="main:win" + winLines;
            SoundManager.Instance.Play(sound);
        }

        public virtual void _ShowWinLinesCompletedMessage()
        {
            //if the count of scatters are less than the number that is needed for free games and extra wins, skip this step
            if(DolphinsHelper.GetScatterSymbols() < DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES - 1)
            {
                return;
            }

            StartCoroutine(ShowScatters(true));
        }

        public virtual void _OnDisable()
        {
            // A disable keeps the win shown on the info bar.
            ResetState(false);
        }

        public virtual void _OnEnable()
        {
            infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);
        }

        public virtual void _SpinMessage()
        {
            infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);
        }

        public virtual void _ReturnFreeSpinValueBeforeDisconnect()
        {
        }

        public virtual void _SpinStartMessage()
        {
            ResetState();

            infoBox.SetInfoState((int)InfoBoxState.GoodLuck);
        }

        public virtual void _SpinCompleteMessage()
        {
            if(GameState.CurrentGame.WinLinesLength.Count == 0)
            {
                infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);
            }
        }

        public virtual void _LinesMessage(int lines)
        {
            stateMachineView.Result.SetState((int)ReelsViewState.ShowLines,lines);
        }

        //--------------------------------------------------------------

        public virtual void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            stateMachineView.Result.SetState((int)ReelsViewState.Idle);
        }

        public virtual void OnEndState()
        {
        }

        //--------------------------------------------------------------

        protected IEnumerator ShowScatters(bool startFreeMode)
        {
            // IsDone stays false during the one-second pause before the scatter count is checked
            // again.
            GameState.CurrentGame.IsDone=false;
            yield return new WaitForSeconds(1);

            if(DolphinsHelper.GetScatterSymbols() < DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES)
            {
                GameState.CurrentGame.IsDone=true;
                // Setting the time one second back makes the next FixedUpdate show the first line
                // at once.
                cycleShowWinLinesTimer=Time.time - 1;
                currentShowWinLine=0;
                yield break;
            }

            // GameProcessFree passes false, so scatters during free games never switch modes here;
            // on this path IsDone is left false for the caller or the next state to set.
            if(startFreeMode)
            {
                stateMachineMode.Result.SetState((int)ReelsMode.ReelsModeState.FreeGamesMode);
            }
        }

        protected void ResetState(bool clearInfoBarWin=true)
        {
            stateMachineView.Result.SetState((int)ReelsViewState.Idle);
            infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);

            StopShowWinLinesTimer();
            totalWin=0;
            if(clearInfoBarWin && CommonHelper.SlotMenuInfoBar != null)
            {
                CommonHelper.SlotMenuInfoBar.Win=0;
            }
        }

        protected void StopShowWinLinesTimer()
        {
            cycleShowWinLinesTimer=0;
            currentShowWinLine=0;
        }

        // ----------------------------------------

        private void FixedUpdate()
        {
            // A zero timer means no cycle is running.
            if(cycleShowWinLinesTimer == 0)
            {
                return;
            }

            // No total win or no stored wins ends the cycle and resets the box and the info bar.
            if(GameState.CurrentGame.TotalWinScore == 0 || infoListMembered == null)
            {
                ResetState();

                return;
            }

            if(Time.time - cycleShowWinLinesTimer < 1)
            {
                return;
            }

            cycleShowWinLinesTimer=Time.time;

            // Unlike _WinMessage, each cycle step passes the full win list, so every winning cell
            // stays highlighted.
            stateMachineView.Result.SetState((int)ReelsViewState.ShowWinLine,infoListMembered[currentShowWinLine],infoListMembered);

            currentShowWinLine++;
            if(currentShowWinLine == infoListMembered.Count)
            {
                currentShowWinLine=0;
            }
        }

        private void OnEnable()
        {
            infoBox.SetInfoState((int)InfoBoxState.PlaceYourBets);
        }
    }
}
