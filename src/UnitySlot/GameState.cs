namespace UnitySlot
{
    /// <summary>
    /// The state of the slot being played, shared by the server helper and the slot scripts.
    /// </summary>
    public static class GameState
    {
        public static CurrentGameState CurrentGame = new CurrentGameState();

        public static FreeGameState FreeGame = new FreeGameState();

        public static BonusGameState BonusGame = new BonusGameState();
    }
}
