/*
 * A view state that hides the common root while it is active and shows it again on exit, logging
 * an error if the root is not assigned.
 */
using Scripts.UI.Slots.Shared.StateMachine;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class EmptyState : MonoBehaviour,IStateMachineState
    {
        [SerializeField]
        private GameObject commonRoot;

        public void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            commonRoot.SetActive(false);
        }

        public void OnEndState()
        {
            if(commonRoot != null)
            {
                commonRoot.SetActive(true);
            }
            else
            {
                LogUtil.E(this,"Dolphins: commonRoot is null");
            }
        }
    }
}
