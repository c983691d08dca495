/*
 * Extends GameBaseResponse with the state of a bonus round: scores, lifes, start door, item, dice
 * and an optional coef and symbol.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class BonusResponse : GameBaseResponse
    {
        public BonusResponse()
        {
        }

        [JsonProperty(PropertyName = "scores")]
        public double Score { get; set; }

        [JsonProperty(PropertyName = "lifes")]
        public int Lifes { get; set; }

        [JsonProperty(PropertyName = "startDoor")]
        public int StartDoor { get; set; }

        /// <summary>
        /// Coef and Symbol are nullable, so a JSON null is kept as null, while Lifes, StartDoor,
        /// Item and Dice default to 0 when absent.
        /// </summary>
        [JsonProperty(PropertyName = "coef")]
        public int? Coef { get; set; }

        [JsonProperty(PropertyName = "item")]
        public int Item { get; set; }

        [JsonProperty(PropertyName = "dice")]
        public int Dice { get; set; }

        [JsonProperty(PropertyName = "symbol")]
        public int? Symbol { get; set; }

        public override string ToString()
        {
            // A null Coef or Symbol prints as empty text.
            return string.Format("Score: {0}, Lives: {1}, StartDoor: {2}, Balance: {3}, Coef: {4}, Item: {5}, Dice: {6}, Symbol: {7}",
                Score, Lifes, StartDoor, Balance, Coef, Item, Dice, Symbol);
        }
    }
}
