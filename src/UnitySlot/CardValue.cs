namespace UnitySlot
{
    /// <summary>
    /// Card ranks; the int value is the rank (2 to 14), and the joker ranks above the ace.
    /// </summary>
    public enum CardValue
    {
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5,
        Six = 6,
        Seven = 7,
        Eight = 8,
        Nine = 9,
        Ten = 10,
        Jack = 11,
        Queen = 12,
        King = 13,
        Ace = 14,
        Joker = 15
    }
}
