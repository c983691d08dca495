namespace UnitySlot
{
    /// <summary>
    /// Marks a bonus game. Callers work with BonusGameBase directly, so nothing is called
    /// through this interface.
    /// </summary>
    public interface IBonusGame
    {
    }
}
