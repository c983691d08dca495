/*
 * Base for slot game actions. The constructor snapshots the current game, bet per line and line
 * count from GameState. CreateRequestParams combines them with the session key and the account
 * currency. SpinRequest and the other subclasses differ only in the action string or in extra
 * parameters they append to this list.
 */
using System.Collections.Generic;
using Core.Server.http;
using UnitySlot;

namespace Core.Server.Request
{
    public class SlotRequest : BaseGameRequest
    {
        public string Game;
        protected double Bet;
        protected int _lines;
        private string action;

        public SlotRequest(string action)
        {
            this.action = action;
            Game = GameState.CurrentGame.Game;
            Bet = GameState.CurrentGame.Bet;
            _lines = GameState.CurrentGame.Lines;
        }

        public int Lines
        {
            get { return _lines; }
        }

      	protected override List<HttpRequestParam> CreateRequestParams()
        {
            SessionData sessionData = SessionData.Instance;

            // bet is the total stake: betline 0.5 with 20 lines sends bet 10, and min is always 1.
            var list = new List<HttpRequestParam>()
            {
                new HttpRequestParam("key", sessionData.SessionKey),
                new HttpRequestParam("game", Game),
                new HttpRequestParam("action", action),
                new HttpRequestParam("lines", _lines),
                new HttpRequestParam("betline", Bet),
                new HttpRequestParam("bet", Bet * _lines),
                new HttpRequestParam("min", 1),
                new HttpRequestParam("currency", sessionData.UserData.Account.Currency.Code),
            };

            // The garage superkey is sent once, because the flag is cleared as soon as it is
            // added. The next selectkey request goes without it unless the flag is set again. Game
            // must be non-null here.
            if (Game.Equals("garage") && action.Equals("selectkey") && GameState.BonusGame.UseGarageSuperKey)
            {
                list.Add(new HttpRequestParam("superkey", "1"));
                GameState.BonusGame.UseGarageSuperKey = false;
            }

            return list;
        }
    }

    public class SpinRequest : SlotRequest
    {
        public SpinRequest()
            : base("spin")
        {
        }
    }
}
