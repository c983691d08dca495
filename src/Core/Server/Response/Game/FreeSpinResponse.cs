/*
 * Extends SpinResponse with free spin data: last, free scores, free lines and a list of free game
 * scores.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class FreeSpinResponse : SpinResponse
    {
        public FreeSpinResponse()
        {
        }

        [JsonProperty(PropertyName = "last")]
        public int Last { get; set; }

        [JsonProperty(PropertyName = "free_scores")]
        public double FreeScores { get; set; }

        [JsonProperty(PropertyName = "free_lines")]
        public List<int> FreeLines { get; set; }
        
        [JsonProperty(PropertyName = "freegame_scores")]
        public List<double> FreeGameScores { get; set; }

        /// <summary>
        /// Returns the freegame_scores list when UnitySlot.GameState.CurrentGame.Game equals
        /// "sharky". Otherwise it returns a new one-item list wrapping FreeScores; for example,
        /// FreeScores 12.5 gives [12.5].
        /// </summary>
        public List<double> FgScores
        {
            get
            {
                if (UnitySlot.GameState.CurrentGame.Game.Equals("sharky"))
                    return FreeGameScores;

                return new List<double>() { FreeScores };
            }
        }
    }
}
