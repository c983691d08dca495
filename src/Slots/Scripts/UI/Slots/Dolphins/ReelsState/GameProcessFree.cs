/*
 * Runs the free games flow on top of GameProcess. On entry it shows the start screen for four
 * seconds with 15 games granted. Each spin start counts one used game and shows "spin X of Y".
 * After the win lines, three or more scatters add 15 more games. Once the used count reaches the
 * total, it shows the end screen for four seconds and switches the mode machine back to normal.
 */
using System.Collections;
using System.Collections.Generic;
using Scripts.UI.Slots.Shared.StateMachine;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class GameProcessFree : GameProcess
    {
        private double freeGamesTotal;

        /// <summary>
        /// The used count before the latest spin, so _ReturnFreeSpinValueBeforeDisconnect can undo
        /// that spin's increment.
        /// </summary>
        private double oldfreeGamesUsed;

        private double freeGamesUsed;

        private double freeGamesWin;

        public override void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            StartCoroutine(ShowStartFreeGames());
        }

        /// <summary>
        /// Left empty so normal-mode "place your bets" updates never replace the free spin text.
        /// </summary>
        public override void _SpinCompleteMessage()
        {
        }

        public override void _WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            base._WinSymbolsMessage(infoList);
            if(infoList == null || infoList.Count == 0)
            {
                infoBox.SetInfoState((int)InfoBoxState.YouWinXCoins,freeGamesWin);
            }
        }

        public override void _WinMessage(WMWinInfo info)
        {
            base._WinMessage(info);
            // Running total during the win messages; _ShowWinLinesCompletedMessage then replaces
            // it with TotalWinScore.
            freeGamesWin+=info.amount;
            CommonHelper.SlotMenuInfoBar.Win=freeGamesWin;
        }

        public override void _ShowWinLinesCompletedMessage()
        {
            freeGamesWin=GameState.CurrentGame.TotalWinScore;
            StartCoroutine(ShowFreeScatters());
        }

        public override void _SpinMessage()
        {
        }

        public override void _SpinStartMessage()
        {
            ResetState();
            oldfreeGamesUsed=freeGamesUsed;
            freeGamesUsed++;
            infoBox.SetInfoState((int)InfoBoxState.FreeSpinXOfY,freeGamesUsed,freeGamesTotal);

            CommonHelper.SlotMenuInfoBar.Win=freeGamesWin;
        }

        public override void _ReturnFreeSpinValueBeforeDisconnect()
        {
            freeGamesUsed=oldfreeGamesUsed;
        }

        //----------------------------------------

        private IEnumerator ShowFreeScatters()
        {
            GameState.CurrentGame.IsDone=false;

            // Example: with 15 of 15 games used and three scatters, the total becomes 30 and play
            // continues instead of ending.
            if(DolphinsHelper.GetScatterSymbols() >= DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES - 1)
            {
                yield return StartCoroutine(ShowScatters(false));

                if(DolphinsHelper.GetScatterSymbols() >= DolphinsHelper.SCATTERS_COUNT_FOR_FREE_GAMES)
                {
                    freeGamesTotal+=DolphinsHelper.FREE_GAMES_COUNT;
                }
            }

            // IsDone is only released here while games remain; otherwise ShowFreeGamesOver sets it
            // after the end screen.
            if(freeGamesUsed < freeGamesTotal)
            {
                GameState.CurrentGame.IsDone=true;
                yield break;
            }

            yield return StartCoroutine(ShowFreeGamesOver());
        }

        private IEnumerator ShowFreeGamesOver()
        {
            SoundManager.Instance.Play("free:end");
            StopShowWinLinesTimer();
            infoBox.SetInfoState((int)InfoBoxState.YouWinInFreeGames,freeGamesWin,freeGamesUsed);
            stateMachineView.Result.SetState((int)ReelsViewState.FreeGamesEnd,freeGamesUsed,freeGamesWin);

            yield return new WaitForSeconds(4);

            GameState.CurrentGame.IsDone=true;
            stateMachineMode.Result.SetState((int)ReelsMode.ReelsModeState.NormalMode);
        }

        private IEnumerator ShowStartFreeGames()
        {
            SoundManager.Instance.Play("free:start");
            freeGamesTotal=DolphinsHelper.FREE_GAMES_COUNT;
            freeGamesUsed=0;
            // The free games win starts from the triggering spin's total win.
            freeGamesWin=GameState.CurrentGame.TotalWinScore;
            stateMachineView.Result.SetState((int)ReelsViewState.FreeGamesStart,freeGamesUsed,freeGamesWin);

            yield return new WaitForSeconds(4);

            GameState.CurrentGame.IsDone=true;
        }
    }
}
