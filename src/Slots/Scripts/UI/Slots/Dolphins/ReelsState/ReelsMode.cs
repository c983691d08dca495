/*
 * A mode state machine for normal and free games play. After each SetState it records the new
 * state root if that root implements IGameProcess, and it forwards Unity messages to it. Messages
 * that arrive before any process is set are dropped.
 */
using System.Collections.Generic;
using Scripts.UI.Slots.Shared.StateMachine;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class ReelsMode : BaseStateMachine
    {
        /// <summary>
        /// The values index stateRoots, so NormalMode is root 0 and FreeGamesMode is root 1.
        /// </summary>
        public enum ReelsModeState
        {
            NormalMode,

            FreeGamesMode
        }

        /// <summary>
        /// Keeps the last IGameProcess root, even if a later state's root is not one.
        /// </summary>
        private IGameProcess currentGameProcess;

        public override void SetState(int _state,params object[] args)
        {
            base.SetState(_state, args);

            // State -1 skips the lookup; any other value is used directly as an index into
            // stateRoots.
            if(_state != -1 && stateRoots[_state] is IGameProcess)
            {
                currentGameProcess=stateRoots[_state] as IGameProcess;
            }
        }

        private void WinSymbolsMessage(List<WMWinInfo> infoList)
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._WinSymbolsMessage(infoList);
            }
        }

        private void WinMessage(WMWinInfo info)
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._WinMessage(info);
            }
        }

        private void ShowWinLinesCompletedMessage()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._ShowWinLinesCompletedMessage();
            }
        }

        /// <summary>
        /// Enabling or disabling this object is forwarded to the process, which resets on disable
        /// and shows "place your bets" on enable.
        /// </summary>
        private void OnDisable()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._OnDisable();
            }
        }

        private void OnEnable()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._OnEnable();
            }
        }

        private void SpinMessage()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._SpinMessage();
            }
        }

        private void ReturnFreeSpinValueBeforeDisconnect()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._ReturnFreeSpinValueBeforeDisconnect();
            }
        }

        private void SpinStartMessage()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._SpinStartMessage();
            }
        }

        private void SpinCompleteMessage()
        {
            if(currentGameProcess != null)
            {
                currentGameProcess._SpinCompleteMessage();
            }
        }

        private void LinesMessage(int delta)
        {
            if(currentGameProcess != null)
            {
                // The delta argument is ignored; the process gets the current line count from
                // GameState.
                currentGameProcess._LinesMessage(GameState.CurrentGame.Lines);
            }
        }
    }
}
