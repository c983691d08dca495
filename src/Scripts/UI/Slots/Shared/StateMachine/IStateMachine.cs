namespace Scripts.UI.Slots.Shared.StateMachine
{
    /// <summary>
    /// A machine that switches between indexed states; args are handed to the new state.
    /// </summary>
    public interface IStateMachine
    {
        void SetState(int state, params object[] args);
    }
}
