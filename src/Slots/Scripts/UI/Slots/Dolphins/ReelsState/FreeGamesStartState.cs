/*
 * A view state that only hides the common root on entry and does nothing on exit, so the root
 * stays hidden until another state activates it.
 */
using Scripts.UI.Slots.Shared.StateMachine;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class FreeGamesStartState : MonoBehaviour,IStateMachineState
    {
        [SerializeField]
        private GameObject commonRoot;

        public void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            commonRoot.SetActive(false);
        }

        public void OnEndState()
        {
        }
    }
}
