/*
 * The set of messages ReelsMode forwards to the active game process, plus a serializable
 * IUnifiedContainer subtype that holds an IGameProcess.
 */
using System.Collections.Generic;
using Scripts.UI.Slots.Shared.StateMachine;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public interface IGameProcess
    {
        void _WinSymbolsMessage(List<WMWinInfo> infoList);

        void _WinMessage(WMWinInfo info);

        void _ShowWinLinesCompletedMessage();

        void _OnDisable();

        void _OnEnable();

        void _SpinMessage();

        void _ReturnFreeSpinValueBeforeDisconnect();

        void _SpinStartMessage();

        void _SpinCompleteMessage();

        void _LinesMessage(int lines);
    }

    [System.Serializable]
    public class IGameProcessContainer : IUnifiedContainer<IGameProcess>
    {
    }
}
