namespace UnitySlot
{
    /// <summary>
    /// What a slot scene is doing; SlotController.slotState holds it.
    /// </summary>
    public enum SlotGameState
    {
        Idle,
        Spin,
        Risk,
        Bonus
    }
}
