/*
 * Extends GameBaseResponse with the outcome of a fruit free game step: lifes, mid symbols, scores
 * and a shift.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Game.Fruit
{
    public class FruitFreeGameResponse : GameBaseResponse
    {
        public FruitFreeGameResponse()
        {
        }

        [JsonProperty(PropertyName = "lifes")]
        public int Lives { get; set; }

        [JsonProperty(PropertyName = "midSymbols")]
        public List<int> MidSymbols { get; set; }

        [JsonProperty(PropertyName = "scores")]
        public double Score { get; set; }

        /// <summary>
        /// The JSON key shift is stored as NewPosition, and ToString prints it under that name.
        /// </summary>
        [JsonProperty(PropertyName = "shift")]
        public int NewPosition { get; set; }

        public override string ToString() {
            // The output starts with a space and shows the inherited balance first.
            return string.Format(" Balance: {0}, Lifes: {1}, Scores: {2}, NewPosition: {3}",
                Balance, Lives, Score, NewPosition);
        }
    }
}
