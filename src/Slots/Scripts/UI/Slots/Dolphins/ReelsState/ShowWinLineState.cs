/*
 * A view state that highlights one win and fades every losing cell, using the full win list to
 * decide which cells count as winning. It shows that win's pay line and frames, then places the
 * amount label over the win's first cell.
 */
using System.Collections.Generic;
using Scripts.UI.Slots.Shared.StateMachine;
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class ShowWinLineState : MonoBehaviour,IStateMachineState
    {
        [SerializeField]
        private GameObject[] lines;

        [SerializeField]
        private GameObject[] symbolsFade;

        [SerializeField]
        private WinningIcon[] symbols;

        [SerializeField]
        private Sprite[] frames;

        [SerializeField]
        private LineScore lineScore;

        public void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            if(args == null || args.Length < 2)
            {
                return;
            }

            // args[0] is the win to show; args[1] is the list used for the winning cell map.
            var info=(WMWinInfo)args[0];
            var infoList=(List<WMWinInfo>)args[1];

            // Cells outside the map are faded, and every cell in it is shown and animated.
            var symbolsMap=DolphinsHelper.GetWinSymbolsMap(infoList,GameState.FreeGame);

            DolphinsHelper.ShowFadeForUnwinSymbols(symbolsFade,symbolsMap);

            DolphinsHelper.HideAll(symbols);
            DolphinsHelper.ShowAndAnimateAllWinSymbols(symbols,symbolsMap);

            ShowLine(info.line);
            DolphinsHelper.ShowFramesInLine(symbols,frames,info);

            lineScore.gameObject.SetActive(true);

            var index=DolphinsHelper.GetFrameIndexForLine(info.line);
            // Anchors the label to the win's first cell, so info.symbols is expected to be
            // non-empty.
            lineScore.Set(frames[index],StringUtil.FormatMoney(info.amount),symbols[info.symbols[0]].transform);
        }

        public void OnEndState()
        {
        }

        private void ShowLine(int line)
        {
            for(var i=0;i < lines.Length;i++)
            {
                lines[i].SetActive(i == line - 1);
            }
        }
    }
}
