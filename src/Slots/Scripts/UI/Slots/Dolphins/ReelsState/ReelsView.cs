/*
 * A view state machine whose states GameProcess selects by ReelsViewState index.
 */
using Scripts.UI.Slots.Shared.StateMachine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class ReelsView : BaseStateMachine
    {
    }
}
