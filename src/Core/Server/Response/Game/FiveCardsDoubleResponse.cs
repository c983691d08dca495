/*
 * Extends RedBlackDoubleResponse with the list of card values from a five-cards double round.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Game
{
    public class FiveCardsDoubleResponse : RedBlackDoubleResponse
    {
        public FiveCardsDoubleResponse()
        {
        }

        [JsonProperty(PropertyName = "cards")]
        public List<int> Cards { get; set; }

        /// <summary>
        /// Builds a new array from Cards on each read, so changes to the array do not reach the
        /// list.
        /// </summary>
        public int[] CardsArray { get { return Cards.ToArray(); } }

        public override string ToString()
        {
            return string.Format("Balance: {0}, Win: {1}, Cards: {2}", Balance, Win, Cards);
        }
    }
}
