/*
 * Tests of the client core: login and error envelopes served by a local listener whose answer
 * comes from a lambda, offline spins and doubling games worked out on the client, and pure helpers
 * for money, phone, card, e-mail and card-index rules. Online and Offline reset the shared Loop
 * and the SessionData singleton, so each test sets up its own state instead of relying on test
 * order. Requests are asynchronous. Each test registers callbacks, then pumps Loop.Until until a
 * callback has set a flag, and asserts that the wait succeeded.
 */
using System.Linq;
using Core.Server;
using Core.Server.Request;
using Core.Server.Response;
using UnityEngine;
using UnitySlot;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Every test reads and writes this one singleton, so a setting made in one test remains
        /// for the next unless Online or Offline overwrites it.
        /// </summary>
        private static SessionData Session
        {
            get { return SessionData.Instance; }
        }

        /// <summary>
        /// Resets the loop, then switches the session to online real-money mode. ProductionDomain
        /// is set to the listener's Url, so requests reach the listener and it records the path and
        /// body that the assertions read.
        /// </summary>
        private static void Online(string url)
        {
            Loop.Reset();
            Session.IsOfflineMode = false;
            Session.IsRealMode = true;
            Session.ProductionDomain = url;
        }

        /// <summary>
        /// Resets the loop, switches to offline, non-real mode and clears the current game before
        /// fixing its bet and lines. The offline tests multiply these: bet 5 with 3 lines makes a
        /// spin cost 15.
        /// </summary>
        private static void Offline(int bet, int lines)
        {
            Loop.Reset();
            Session.IsOfflineMode = true;
            Session.IsRealMode = false;
            new GameObject("TopContainerDemo").AddComponent<TopBarDemo>();
            GameState.CurrentGame.Clear();
            GameState.CurrentGame.Bet = bet;
            GameState.CurrentGame.Lines = lines;
        }

        [Fact]
        public void LoginRequestReachesTheListenerAndItsEnvelopeTheSuccessCallback()
        {
            // Every request gets the same success envelope, with state 200 and a data object
            // holding login, email and fkey. The test checks that these end up in AuthData.Login
            // and AuthData.FKey.
            using (var server = new TestListener((path, body) => "{\"ttl\":0,\"state\":200,\"data\":{\"login\":\"u7\",\"email\":\"a@b.ru\",\"fkey\":\"k7\"}}"))
            {
                Online(server.Url);
                AuthData data = null;
                // The error callback does nothing, so a failed login would only show up as
                // Loop.Until giving false on the next line.
                ServerHelper.SendRequest<AuthData>(new LoginRequest { Email = "a@b.ru", Password = "secret" }, d => data = d, e => { });

                Assert.True(Loop.Until(() => data != null));
                Assert.Equal("k7", data.FKey);
                Assert.Equal("u7", data.Login);
                Assert.Equal("/v2/user/login.json", server.LastPath);
                Assert.Contains("password=secret", server.LastBody);
                // The credentials travel as a form body, so the '@' of the e-mail is
                // percent-encoded as %40 and the assertion looks for that form.
                Assert.Contains("email=a%40b.ru", server.LastBody);
            }
        }

        [Fact]
        public void ErrorEnvelopeReachesTheErrorCallbackAsErrorData()
        {
            // The error envelope has state 404, one common error and a validation map keyed by
            // field name. Each entry carries a sysname and a message.
            var answer = "{\"ttl\":0,\"state\":404,\"error\":{\"common\":{\"sysname\":\"user__not_found\",\"message\":\"No such user\"}," +
                "\"validation\":{\"email\":{\"sysname\":\"validation__invalid_param\",\"message\":\"Bad e-mail\"}}}}";
            using (var server = new TestListener((path, body) => answer))
            {
                Online(server.Url);
                ErrorData error = null;
                var succeeded = false;
                // This login uses Udid instead of Email, and the body is later checked for
                // udid=device.
                ServerHelper.SendRequest<AuthData>(new LoginRequest { Udid = "device", Password = "p" }, d => succeeded = true, e => error = e);

                Assert.True(Loop.Until(() => error != null));
                Assert.False(succeeded);
                Assert.Equal(404, error.State);
                // ContainCode matches a sysname from either the common or the validation errors.
                // With several codes, one match is enough: "other" is absent, but
                // validation__invalid_param is found.
                Assert.True(error.ContainCode("user__not_found"));
                Assert.True(error.ContainCode("other", "validation__invalid_param"));
                Assert.False(error.ContainCode("banned"));
                // GetErrorByCode returns the entry with that sysname, or null when no entry has it
                // (checked for "banned" below).
                Assert.Equal("No such user", error.GetErrorByCode("user__not_found").Message);
                Assert.Equal("Bad e-mail", error.GetErrorByCode("validation__invalid_param").Message);
                Assert.Null(error.GetErrorByCode("banned"));
                Assert.Contains("udid=device", server.LastBody);
            }

            // A refused login answered with 200 and no data is still an error.
            answer = "{\"ttl\":0,\"state\":200,\"error\":{\"common\":{\"sysname\":\"user__login_invalid_login\",\"message\":\"Wrong password\"}}}";
            using (var server = new TestListener((path, body) => answer))
            {
                Online(server.Url);
                ErrorData error = null;
                var succeeded = false;
                ServerHelper.SendRequest<AuthData>(new LoginRequest { Udid = "device", Password = "p" }, d => succeeded = true, e => error = e);

                // The wait ends on either callback, so a wrongful success fails at the next
                // assertion instead of timing out.
                Assert.True(Loop.Until(() => error != null || succeeded));
                Assert.False(succeeded);
                // The sysname user__login_invalid_login in this answer is expected to match
                // ErrorCode.USER_INVALID_LOGIN.
                Assert.True(error.ContainCode(ErrorCode.USER_INVALID_LOGIN));
            }
        }

        [Fact]
        public void OfflineSpinTakesTheBetAndAddsTheStoredScoresTimesTheBet()
        {
            Offline(5, 3);
            var won = false;
            // The offline outcome is random, so up to 100 spins are played until one has a win
            // line. The final assertion requires at least one such spin.
            for (var spin = 0; spin < 100 && !won; spin++)
            {
                // Cleared before every spin so that TotalWinScore holds only this spin's win.
                GameState.CurrentGame.Clear();
                var balance = Session.Balance;
                var temp = Session.TempUserBalance;
                Core.Server.Response.Game.SpinResponse response = null;
                ServerHelper.Spin(r => response = r, e => { });

                Assert.True(Loop.Until(() => response != null));
                Assert.Equal(15, response.Symbols.Count);
                Assert.Equal(balance - 15, Session.Balance);
                // Every score is a multiple of the bet, 5. TotalWinScore is the sum of the scores.
                // TempUserBalance moves by -15 plus that sum, while Balance only loses the 15. For
                // example, scores 10 and 5 leave TempUserBalance unchanged.
                Assert.All(response.Scores, s => Assert.Equal(0, s % 5));
                Assert.Equal(response.Scores.Sum(), GameState.CurrentGame.TotalWinScore);
                Assert.Equal(temp - 15 + response.Scores.Sum(), Session.TempUserBalance);
                Assert.Equal(response.WinLines, GameState.CurrentGame.WinLines);
                won = response.WinLines.Count > 0;
            }
            Assert.True(won);
        }

        [Fact]
        public void OfflineRedBlackDoublesOrClearsTheWin()
        {
            Offline(1, 1);
            bool sawWin = false, sawLoss = false;
            // Each round starts again from a win of 10. Up to 60 rounds are played until both a
            // won and a lost double have been seen.
            for (var round = 0; round < 60 && !(sawWin && sawLoss); round++)
            {
                GameState.CurrentGame.TotalWinScore = 10;
                var done = false;
                ServerHelper.DoubleRedBlackGameRequest(() => done = true);

                Assert.True(Loop.Until(() => done));
                var win = GameState.CurrentGame.IsDoubleWin;
                // A won double turns 10 into 20, and a lost one clears it to 0.
                Assert.Equal(win ? 20 : 0, GameState.CurrentGame.TotalWinScore);
                // After each round, TempUserBalance equals Balance plus the win still pending.
                Assert.Equal(Session.Balance + GameState.CurrentGame.TotalWinScore, Session.TempUserBalance);
                sawWin |= win;
                sawLoss |= !win;
            }
            Assert.True(sawWin && sawLoss);
        }

        [Fact]
        public void OfflineFiveCardsJudgesThePickedCardAgainstTheDealersCard()
        {
            Offline(1, 1);
            GameState.CurrentGame.FiveCardDouble = true;
            Core.Server.Response.Game.SpinResponse spin = null;
            // A spin is played first with FiveCardDouble on. The first round's dealer card is
            // whatever DealerDoubleCard holds after it.
            ServerHelper.Spin(r => spin = r, e => { });
            Assert.True(Loop.Until(() => spin != null));

            bool sawWin = false, sawLoss = false, sawForward = false;
            // Up to 200 rounds are played until a higher, a lower and an equal pick have each
            // occurred at least once.
            for (var round = 0; round < 200 && !(sawWin && sawLoss && sawForward); round++)
            {
                var dealer = CardDescriptor.FromIndex(GameState.CurrentGame.DealerDoubleCard).IntValue;
                GameState.CurrentGame.TotalWinScore = 10;
                // The pick cycles through 1 to 4, because index 0 of DoubleCards is the dealer's
                // card (checked below).
                var pick = 1 + round % 4;
                var done = false;
                ServerHelper.DoubleFiveCardsGameRequest(pick, () => done = true);

                Assert.True(Loop.Until(() => done));
                var cards = GameState.CurrentGame.DoubleCards;
                var picked = CardDescriptor.FromIndex(cards[pick]).IntValue;
                var forward = picked == dealer;
                // Cards are compared by IntValue, and an equal value counts as a win that goes
                // forward. For example, with dealer 7: a picked 9 gives 20, a picked 7 keeps 10
                // with IsDoubleForward, and a picked 4 gives 0.
                Assert.Equal(picked >= dealer, GameState.CurrentGame.IsDoubleWin);
                Assert.Equal(forward, GameState.CurrentGame.IsDoubleForward);
                Assert.Equal(picked > dealer ? 20 : forward ? 10 : 0, GameState.CurrentGame.TotalWinScore);
                // The dealer card for the next round is the first card of this round's deal.
                Assert.Equal(cards[0], GameState.CurrentGame.DealerDoubleCard);
                sawWin |= picked > dealer;
                sawLoss |= picked < dealer;
                sawForward |= forward;
            }
            Assert.True(sawWin && sawLoss && sawForward);
        }

        [Fact]
        public void MoneyMobileAndEmailRules()
        {
            // Two decimals with thousands separators; with true, it is rounded to whole units
            // (1234.5 gives 1,235). 0.005 comes out as 0.01.
            Assert.Equal("1,234.50", StringUtil.FormatMoney(1234.5));
            Assert.Equal("1,235", StringUtil.FormatMoney(1234.5, true));
            Assert.Equal("0.01", StringUtil.FormatMoney(0.005));
            // An 11-digit number starting with 8 and a 10-digit number both become the +7 form,
            // and ShortMobile turns that back into 11 digits starting with 7. A number that is too
            // short gives null.
            Assert.Equal("+7 (912) 345-67-89", "89123456789".FormatMobile());
            Assert.Equal("+7 (912) 345-67-89", "9123456789".FormatMobile());
            Assert.Equal("79123456789", "+7 (912) 345-67-89".ShortMobile());
            Assert.Null("12345".FormatMobile());
            Assert.Equal("4111 1111 1111 1111", StringUtil.FormatCreditCard("4111-1111-1111-1111"));
            // Per these cases, an address needs an '@' and a dot after it.
            Assert.True(StringUtil.ValidateEmail("player@mail.ru"));
            Assert.False(StringUtil.ValidateEmail("player@mail"));
            Assert.False(StringUtil.ValidateEmail("player.mail.ru"));
        }

        [Fact]
        public void CardIndexGivesSuitAndValue()
        {
            // A suit spans 13 indices starting at 2: 2 is the Two of clubs and 14 the Ace. 36
            // falls in hearts with value 10, 53 is the Ace of spades, and 54 is a joker.
            var two = CardDescriptor.FromIndex(2);
            Assert.Equal(CardSuit.Clubs, two.Suit);
            Assert.Equal(CardValue.Two, two.Value);
            Assert.Equal(CardValue.Ace, CardDescriptor.FromIndex(14).Value);
            var ten = CardDescriptor.FromIndex(36);
            Assert.Equal(CardSuit.Hearts, ten.Suit);
            Assert.Equal(10, ten.IntValue);
            Assert.Equal(CardSuit.Spades, CardDescriptor.FromIndex(53).Suit);
            Assert.Equal(CardValue.Ace, CardDescriptor.FromIndex(53).Value);
            Assert.True(CardDescriptor.FromIndex(54).IsJoker);
            Assert.False(CardDescriptor.FromIndex(53).IsJoker);
        }
    }
}
