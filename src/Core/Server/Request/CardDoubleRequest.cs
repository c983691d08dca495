/*
 * Sends the slot "double" action, optionally naming the card the player picked.
 */
using System.Collections.Generic;
using Core.Server.http;

namespace Core.Server.Request
{
    public class CardDoubleRequest : SlotRequest
    {
        /// <summary>
        /// -1 means no card was chosen, and the parameterless constructor keeps it that way.
        /// </summary>
        private int selectedCard = -1;

        public CardDoubleRequest()
            : base("double")
        {
        }

        public CardDoubleRequest(int selectedCard)
            : base("double")
        {
            this.selectedCard = selectedCard;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = base.CreateRequestParams();
            // The card parameter is added only for a real choice: selectedCard 2 appends card=2,
            // while -1 adds nothing to the base list.
            if (selectedCard != -1)
            {
                list.Add(new HttpRequestParam("card", selectedCard.ToString()));
            }
            return list;
        }
    }
}
