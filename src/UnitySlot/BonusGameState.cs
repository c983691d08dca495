/*
 * Extends FreeGameState with bonus-round values. Clear zeroes this class's counters and its door
 * flag, and Reset also runs the base Clear.
 */
namespace UnitySlot
{
    using UnityEngine;
    public class BonusGameState : FreeGameState
    {
        public bool UseGarageSuperKey;
        public int Coef;
        public int Item;
        public int Dice;

        public int Symbol;
        public bool  StartDoorGame;
        public BonusGameState()
        {
        }

        public override void Clear()
        {
            Coef = 0;
            Item = 0;
            Dice = 0;
            // UseGarageSuperKey and Symbol are left unchanged.
            StartDoorGame = false;
        }

        public override void Reset()
        {
            Clear();
            base.Clear();
        }
    }
}
