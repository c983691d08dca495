/*
 * Extends GameBaseResponse with the scores and an integer coef from a bonus door reply; ToString
 * shows them together with the inherited balance.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class BonusDoorResponse : GameBaseResponse
    {
        public BonusDoorResponse()
        {
        }
        
        [JsonProperty(PropertyName = "scores")]
        public double Scores { get; set; }
        
        [JsonProperty(PropertyName = "coef")]
        public int Coef { get; set; }

        public override string ToString()
        {
            return string.Format("Score: {0}, Balance: {1}, Coef: {2}",
                Scores, Balance, Coef);
        }
    }
}
