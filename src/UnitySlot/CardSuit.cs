namespace UnitySlot
{
    /// <summary>
    /// The int value is the suit's number in a card index and the index into per-suit sprite arrays.
    /// </summary>
    public enum CardSuit
    {
        Clubs = 0,
        Diamonds = 1,
        Hearts = 2,
        Spades = 3
    }
}
