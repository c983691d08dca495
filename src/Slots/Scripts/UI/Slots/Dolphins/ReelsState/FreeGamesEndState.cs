/*
 * A view state that hides the common root and writes the free games total win, formatted as money,
 * into the prize label.
 */
using Scripts.UI.Slots.Shared.StateMachine;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class FreeGamesEndState : MonoBehaviour,IStateMachineState
    {
        [SerializeField]
        private GameObject commonRoot;

        [SerializeField]
        private UILabel freeGamesPrize;

        public void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            commonRoot.SetActive(false);

            // The win is read as a double from args[1]; with fewer than two arguments the label
            // keeps its previous text.
            if(args == null || args.Length < 2)
            {
                return;
            }

            var win=(double)args[1];
            freeGamesPrize.text=StringUtil.FormatMoney(win);
        }

        public void OnEndState()
        {
        }
    }
}
