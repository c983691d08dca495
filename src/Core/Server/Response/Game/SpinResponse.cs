/*
 * Maps one spin result from JSON onto typed properties, using the JsonProperty keys rather than
 * the C# names. Bonus-game flags arrive as separate integers, and AvailableBonusGame turns them
 * into a list of key names. The optional bonusData array holds nested BonusStepData records.
 * Balance and Bonus, which ToString uses, come from GameBaseResponse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class SpinResponse : GameBaseResponse
    {
        [JsonProperty(PropertyName = "symbols")]
        public List<int> Symbols { get; set; }

        [JsonProperty(PropertyName = "scores")]
        public List<double> Scores { get; set; }

        [JsonProperty(PropertyName = "winLines")]
        public List<int> WinLines { get; set; }

        [JsonProperty(PropertyName = "winLinesLenght")]
        public List<int> WinLinesLength { get; set; }

        [JsonProperty(PropertyName = "scatter_win")]
        public Double ScatterScore { get; set; }

        [JsonProperty(PropertyName = "wild_bonus")]
        public int WildBonus { get; set; }

        [JsonProperty(PropertyName = "cardForDouble")]
        public int CardForDouble { get; set; }

        [JsonProperty(PropertyName = "supergame")]
        public int SuperGame { get; set; }

        [JsonProperty(PropertyName = "selectbox")]
        public int SelectBox { get; set; }

        [JsonProperty(PropertyName = "selectkey")]
        public int SelectKey { get; set; }

        [JsonProperty(PropertyName = "superbarrel")]
        public int SuperBarrel { get; set; }

        [JsonProperty(PropertyName = "superchest")]
        public int SuperChest { get; set; }

        /// <summary>
        /// Nullable, so a missing key stays null instead of reading as zero. The same holds for
        /// IsBonusReceived.
        /// </summary>
        [JsonProperty(PropertyName = "vega_mobi_fun_progress")]
        public Double? DemoBonusProgress { get; set; }

        [JsonProperty(PropertyName = "bonus_ready")]
        public int? IsBonusReceived { get; set; }

        [JsonProperty(PropertyName = "bonusData")]
        public List<BonusStepData> PreDesignedBonusData { get; set; }
        
        /// <summary>
        /// Rebuilt on every read, so callers get a fresh list and editing it changes nothing here.
        /// It checks five flags in a fixed order and adds a name only when the flag equals exactly
        /// 1. For SuperGame=1, SelectBox=2 and SuperChest=1 the result is [supergame, superchest].
        /// It has no JsonProperty, so under Newtonsoft's default settings it is still written under
        /// its C# name when this object is serialized.
        /// </summary>
        public List<string> AvailableBonusGame
        {
            get
            {
                var availableBonusGame = new List<string>();
                
                if (SuperGame == 1)
                {
                    availableBonusGame.Add("supergame");
                }

                if (SelectBox == 1)
                {
                    availableBonusGame.Add("selectbox");
                }
                    
                if (SelectKey == 1)
                {
                    availableBonusGame.Add("selectkey");
                }

                if (SuperBarrel == 1)
                {
                    availableBonusGame.Add("superbarrel");
                }

                if (SuperChest == 1)
                {
                    availableBonusGame.Add("superchest");
                }

                return availableBonusGame;
            }
        }
        
        public override string ToString()
        {
            // The format has placeholders 0 through 10, matching the eleven array entries, so
            // adding a field means extending both together. Bonus.ToString() is called directly,
            // so Bonus must be non-null here. WildBonus, SelectBox, SelectKey, SuperBarrel,
            // SuperChest and PreDesignedBonusData are not printed.
            return string.Format("[SpinResponse] Symbols: {0}\n, Scores: {1}\n, WinLines {2}\n, WinLinesLength: {3}\n, ScatterWin: {4}\n, CardForDouble: {5}\n, SuperGame: {6}\n, DemoBonusProgress: {7}\n, IsBonusReceived: {8}\n, Balance: {9}\n, BaseBonus {10}\n", new object[11]
            {
                StringUtil.List2Str(Symbols), 
                StringUtil.List2Str(Scores),
                StringUtil.List2Str(WinLines), 
                StringUtil.List2Str(WinLinesLength), 
                ScatterScore,
                CardForDouble,
                SuperGame,
                DemoBonusProgress,
                IsBonusReceived,
                Balance,
                Bonus.ToString()
            });
        }
        
        /// <summary>
        /// One entry of the bonusData array. Its JSON keys differ from the property names; for
        /// example, offset fills NewPosition and winSymbolsPositions fills WinSymbols.
        /// </summary>
        public class BonusStepData
        {
            [JsonProperty(PropertyName = "symbols")]
            public List<int> MidSymbols { get; set; }
        
            [JsonProperty(PropertyName = "winSymbolsPositions")]
            public List<int> WinSymbols { get; set; }

            [JsonProperty(PropertyName = "offset")]
            public int NewPosition { get; set; }

            [JsonProperty(PropertyName = "scores")]
            public List<double> Score { get; set; }
        }
    }
}
