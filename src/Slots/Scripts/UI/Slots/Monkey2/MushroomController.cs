using UnitySlot;

namespace Slots.Scripts.UI.Slots.Monkey2
{
    /// <summary>
    /// The mushroom beside the monkey: its animator states, which the monkey sets.
    /// </summary>
    public class MushroomController : AniStateController
    {
        public enum MushroomState
        {
            Idle = 0,
            Eating = 1,
            Out = 2
        }
    }
}
