/*
 * Switches between states held as MonoBehaviours in stateRoots. InitStates keeps those that
 * implement IStateMachineState and deactivates each, either the whole GameObject or, with
 * onlyComponent, just the component. SetState ends and deactivates the current state, selects the
 * new one by index (none for -1), activates it and calls OnStartState with the given arguments.
 * Start runs InitStates and, with autoStart, enters state 0; OnDestroy leaves the current state so
 * it still gets OnEndState.
 */
namespace Scripts.UI.Slots.Shared.StateMachine
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    /// <summary>
    /// Serializable subclass of the container closed over IStateMachine, with no members of its
    /// own.
    /// </summary>
    [Serializable]
    public class IStateMachineContainer : IUnifiedContainer<IStateMachine>
    {
    }

    public class BaseStateMachine : MonoBehaviour, IStateMachine
    {
        [SerializeField]
        private bool autoStart = true;

        [SerializeField]
        protected MonoBehaviour[] stateRoots;

        [SerializeField]
        protected bool onlyComponent;

        private List<IStateMachineState> states;

        private IStateMachineState state;

        /// <summary>
        /// Stays -1 while no state is active; State returns this value.
        /// </summary>
        private int curState = -1;

        public int State
        {
            get
            {
                return this.curState;
            }
        }

        protected virtual void Start()
        {
            this.InitStates();
            if (this.autoStart && this.stateRoots.Length > 0)
            {
                this.SetState(0);
            }
        }

        /// <summary>
        /// Null roots add a null entry, keeping later indices in place, but non-null roots that do
        /// not implement IStateMachineState are skipped and shift them. Example: roots A, X, B with
        /// X not a state give states A, B, so SetState(1) selects B.
        /// </summary>
        protected void InitStates()
        {
            this.states = new List<IStateMachineState>();
            if (this.stateRoots != null)
            {
                foreach (var item in this.stateRoots)
                {
                    if (item == null)
                    {
                        this.states.Add(null);
                    }
                    else if (item != null && item is IStateMachineState)
                    {
                        this.states.Add(item as IStateMachineState);
                        if (item != null)
                        {
                            if (!this.onlyComponent)
                            {
                                item.gameObject.SetActive(false);
                            }
                            else
                            {
                                item.enabled = false;
                            }
                        }
                    }
               }
            }
        }

        /// <summary>
        /// Errors from OnEndState are logged and the switch goes on, but errors from OnStartState
        /// are not caught. Indices are not checked: one outside states throws from the list
        /// indexer, and a null entry becomes current with nothing activated or started.
        /// </summary>
        public virtual void SetState(int _state, params object[] args)
        {
            if (this.state != null)
            {
                try
                {
                    this.state.OnEndState();
                }
                catch (Exception ex)
                {
                    LogUtil.E(this, string.Format("Dolphins: on end {0} state has been thrown exception: {1}", this.state, ex.Message));
                }

                MonoBehaviour mono = this.state as MonoBehaviour;
                if (mono != null)
                {
                    if (!this.onlyComponent)
                    {
                        var go = mono.gameObject;
                        if (go != null)
                        {
                            go.SetActive(false);
                        }
                        else
                        {
                            LogUtil.E(this, string.Format("Dolphins: GameObject {0} dead", mono));
                        }
                    }
                    else
                    {
                        mono.enabled = false;
                    }
                }
            }

            if (_state != -1)
            {
                state = this.states[_state];
                this.curState = _state;
            }
            else
            {
                this.state = null;
                this.curState = -1;
            }

            if (this.state != null)
            {
                if (this.state is MonoBehaviour)
                {
                    if (!this.onlyComponent)
                    {
                        (this.state as MonoBehaviour).gameObject.SetActive(true);
                    }
                    else
                    {
                        (this.state as MonoBehaviour).enabled = true;
                    }
                }
                this.state.OnStartState(this, args);
            }
        }

        private void OnDestroy()
        {
            this.SetState(-1);
        }
    }
}
