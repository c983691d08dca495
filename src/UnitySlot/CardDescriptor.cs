namespace UnitySlot
{
    using System;

    /// <summary>
    /// A card of the double game. The server gives a card as one index: rank + 13 * suit, with
    /// rank 2 to 14 (ace) and suit 0 to 3, so 2..53; 54 is the joker. E.g. 36 is the ten of
    /// suit 2.
    /// </summary>
    public class CardDescriptor
    {
        private const int JokerIndex = 54;

        private const int FirstIndex = 2;
        private const int RanksPerSuit = 13;

        public CardSuit Suit { get; private set; }

        public CardValue Value { get; private set; }

        public bool IsJoker { get; private set; }

        /// <summary>
        /// The rank as a number, used to compare cards regardless of suit.
        /// </summary>
        public int IntValue
        {
            get { return (int)Value; }
        }

        private CardDescriptor(CardSuit suit, CardValue value, bool isJoker)
        {
            Suit = suit;
            Value = value;
            IsJoker = isJoker;
        }

        public static CardDescriptor FromIndex(int index)
        {
            if (index == JokerIndex)
            {
                return new CardDescriptor(CardSuit.Clubs, CardValue.Joker, true);
            }

            if (index < FirstIndex || index >= JokerIndex)
            {
                throw new ArgumentOutOfRangeException("index", index, "card index must be 2..54");
            }

            int offset = index - FirstIndex;
            return new CardDescriptor((CardSuit)(offset / RanksPerSuit), (CardValue)(offset % RanksPerSuit + FirstIndex), false);
        }
    }
}
