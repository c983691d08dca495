namespace UnitySlot
{
    using System.Collections.Generic;

    /// <summary>
    /// Free spins and the free (bonus) game that a spin can start.
    /// </summary>
    public class FreeGameState
    {
        /// <summary>
        /// Steps left in the free game.
        /// </summary>
        public int Lives;

        /// <summary>
        /// Win of the last free-game step.
        /// </summary>
        public double Score;

        /// <summary>
        /// True once the last free-game step has been answered.
        /// </summary>
        public bool IsDone;

        public double Balance;

        /// <summary>
        /// Symbols of the last free-game step and the board position it moved to.
        /// </summary>
        public List<int> MidSymbols = new List<int>();
        public int NewPosition;

        /// <summary>
        /// Scatter win of the last spin.
        /// </summary>
        public double ScatterScore;

        /// <summary>
        /// The symbol that is wild during free spins.
        /// </summary>
        public int WildBonus;

        /// <summary>
        /// 1-based cells that turned wild.
        /// </summary>
        public List<int> WildPositions = new List<int>();

        public List<int> FreeLines = new List<int>();
        public List<double> FgScores = new List<double>();

        /// <summary>
        /// Resets the free-game step: lives, score, symbols and position. The spin's scatter,
        /// wild and free-spin results stay, since a spin that starts a free game still shows them.
        /// </summary>
        public virtual void Clear()
        {
            Lives = 0;
            Score = 0;
            IsDone = false;
            Balance = 0;
            MidSymbols = new List<int>();
            NewPosition = 0;
        }

        public virtual void Reset()
        {
            Clear();
        }
    }
}
