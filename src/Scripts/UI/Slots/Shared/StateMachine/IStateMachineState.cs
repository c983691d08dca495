namespace Scripts.UI.Slots.Shared.StateMachine
{
    /// <summary>
    /// One state of an IStateMachine: started with the machine and the args of SetState, ended when
    /// the machine leaves it.
    /// </summary>
    public interface IStateMachineState
    {
        void OnStartState(IStateMachine stateMachine, params object[] args);

        void OnEndState();
    }
}
