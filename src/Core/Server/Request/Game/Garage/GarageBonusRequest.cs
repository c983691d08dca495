/*
 * A garage bonus slot request whose caller can ask for the superkey flag directly.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.Request;

namespace Core.Server.Request.Game.Garage
{
    public class GarageBonusRequest : SlotRequest
    {
        private bool superKey;

        public GarageBonusRequest(string action, bool superKey)
            : base(action)
        {
            this.superKey = superKey;
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            var list = base.CreateRequestParams();
            // superkey=1 is appended after the base parameters only when it was requested;
            // otherwise the base list is returned unchanged.
            if (superKey)
            {
                list.Add(new HttpRequestParam("superkey", "1"));
            }
            return list;
        }
    }
}
