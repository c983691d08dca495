/*
 * Asks for a game's state. On construction it makes SessionData generate a session key, which is
 * then sent with the request.
 */
using System.Collections.Generic;
using Core.Server.http;
using Core.Server.http.impl;

namespace Core.Server.Request
{
    public class StateRequest : BaseGameRequest
    {
        private string game;
        private SessionData session;

        public StateRequest(string game)
        {
            session = SessionData.Instance;
            this.game = game;
            session.GenerateSessionKey();
        }

        protected override List<HttpRequestParam> CreateRequestParams()
        {
            // Currency comes from session.Currency here, while SlotRequest reads
            // UserData.Account.Currency.Code.
            var list = new List<HttpRequestParam>()
            {
                new HttpRequestParam("action", "state"),
                new HttpRequestParam("game", game),
                new HttpRequestParam("key", session.SessionKey),
                new HttpRequestParam("currency", session.Currency)
            };
            return list;
        }
    }
}
