namespace UnitySlot
{
    using System.Collections.Generic;

    /// <summary>
    /// The current spin and its double game. Game, Bet, Lines, FiveCardDouble and BonusKeywords
    /// are the slot's settings; the rest is filled from the server's answers.
    /// </summary>
    public class CurrentGameState
    {
        /// <summary>
        /// One step of a predesigned bonus, consumed by ServerHelper.ApplyNextPreDesignedData.
        /// </summary>
        public class PreDisignedState
        {
            public List<int> MidSymbols;
            public int NewPosition;
            public double Score;
        }

        /// <summary>
        /// The slot's name as the server knows it, e.g. "sharky".
        /// </summary>
        public string Game;

        /// <summary>
        /// Bet per line.
        /// </summary>
        public double Bet;

        public int Lines;

        /// <summary>
        /// The slot doubles with five cards, so offline spins deal a dealer card too.
        /// </summary>
        public bool FiveCardDouble;

        /// <summary>
        /// The bonus games this slot has; a spin queues those the server names.
        /// </summary>
        public BonusGameData[] BonusKeywords;

        public List<int> ReelSymbols = new List<int>();
        public List<int> WinLines = new List<int>();
        public List<int> WinLinesLength = new List<int>();

        /// <summary>
        /// Win per line number.
        /// </summary>
        public Dictionary<int, double> LinesScore = new Dictionary<int, double>();

        public double TotalWinScore;

        public List<BonusGameData> CurrentSuperGames = new List<BonusGameData>();
        public List<PreDisignedState> PreDesignedBonusData = new List<PreDisignedState>();

        /// <summary>
        /// True once the last request has been answered (or has failed).
        /// </summary>
        public bool IsDone;
        public bool IsError;

        /// <summary>
        /// Raw body of the last answer, or the text of the last error.
        /// </summary>
        public string LastResponse;

        /// <summary>
        /// Card indices as CardDescriptor.FromIndex reads them.
        /// </summary>
        public int DealerDoubleCard;

        /// <summary>
        /// Cards of the last five-card step: [0] the dealer's next card, [1..4] the player's.
        /// </summary>
        public int[] DoubleCards;
        public int DoubleSelectedCardIndex;
        public bool IsDoubleWin;

        /// <summary>
        /// The picked card equalled the dealer's, so the win stays as it was.
        /// </summary>
        public bool IsDoubleForward;

        /// <summary>
        /// The whole bet of a spin: bet per line times lines, as SlotRequest sends it.
        /// </summary>
        public double TotalBet
        {
            get { return Bet * Lines; }
        }

        /// <summary>
        /// Resets the result of one request before the next double step is sent. The win, the
        /// reels and the settings stay.
        /// </summary>
        public void ClearLocal()
        {
            IsDone = false;
            IsError = false;
            DealerDoubleCard = 0;
            DoubleCards = null;
            DoubleSelectedCardIndex = 0;
            IsDoubleWin = false;
            IsDoubleForward = false;
        }

        /// <summary>
        /// Ends the round: the win, win lines and queued bonus games are dropped. The reel
        /// symbols stay on screen and the settings are kept.
        /// </summary>
        public void Clear()
        {
            ClearLocal();
            TotalWinScore = 0;
            WinLines = new List<int>();
            WinLinesLength = new List<int>();
            LinesScore = new Dictionary<int, double>();
            CurrentSuperGames = new List<BonusGameData>();
            PreDesignedBonusData = new List<PreDisignedState>();
        }
    }
}
