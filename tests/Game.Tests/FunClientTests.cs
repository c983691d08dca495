/*
 * Tests of the fun-mode server client: the sample TestScene's logged request and answer, and
 * requests sent straight through FunSlotsServerClient. Each test first passes Loop.Reset a server
 * argument: "real" in most tests, and null in the one run without a server. RunTestScene captures
 * console output while the scene runs. Send waits for either callback, and Data also requires
 * status 200 before parsing the body as FunJsonDataResponse and returning its Data.
 */
using System;
using System.IO;
using Core.Server.http;
using Core.Server.Request;
using Core.Server.Response;
using Newtonsoft.Json;
using Scripts.Slots.Fun.Core.Server;
using Scripts.Slots.Fun.Core.Server.Response;
using Scripts.Slots.Fun.Core.Server.http.impl;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class FunClientTests
    {
        // The sample scene as the host builds it, run until its request is answered; its log.
        private static string RunTestScene(string server)
        {
            Loop.Reset(server);
            Host.Scenes.Register();
            var log = new StringWriter();
            var console = Console.Out;
            // Console output goes to a StringWriter while the scene runs. The finally block
            // restores the old writer even if the wait fails, so later output is not lost.
            Console.SetOut(log);
            try
            {
                SceneManager.LoadScene("TestScene");
                // The wait ends at the first success or error line in the log.
                Assert.True(Loop.Until(() => log.ToString().Contains("BodyAsText = ") || log.ToString().Contains("errorData = ")));
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        private static (IHttpResponse response, FunErrorEntity error) Send(FunBaseRequest request)
        {
            IHttpResponse response = null;
            FunErrorEntity error = null;
            var done = false;
            // Both callbacks set done, so Send returns after either one; the value of the other
            // stays null.
            FunSlotsServerClient.Instance.SendRequest(request, r => { response = r; done = true; }, e => { error = e; done = true; });
            Assert.True(Loop.Until(() => done));
            return (response, error);
        }

        private static T Data<T>(FunBaseRequest request)
        {
            var (response, error) = Send(request);
            Assert.Null(error);
            Assert.Equal(200, response.GetStatusCode());
            return JsonConvert.DeserializeObject<FunJsonDataResponse<T>>(response.GetBodyAsText()).Data;
        }

        [Fact]
        public void TheSampleSceneSendsTheDoorRequestAndLogsTheAnswer()
        {
            var log = RunTestScene("real");

            Assert.Contains("[FunDoorGameRequest] Request: [URL Post: [http://game-host.example/game/door/fruit], Request: lines=3&betline=2", log);
            Assert.Contains("on success", log);
            Assert.Contains("status code = 200", log);
            // The body is the text after "BodyAsText = " (13 characters), up to the end of that
            // line.
            var body = log.Substring(log.IndexOf("BodyAsText = ") + 13).Split('\n')[0].Trim();
            var door = JsonConvert.DeserializeObject<FunJsonDataResponse<FunSafeDoorFreeGameResponse>>(body).Data;
            // Scores is the coefficient times the 3 lines times the bet line of 2 that appear in
            // the logged request.
            Assert.Equal(door.Coef * 3 * 2, door.Scores);
        }

        [Fact]
        public void WithoutTheServerTheSampleSceneLogsTheErrorData()
        {
            var log = RunTestScene(null);

            Assert.Contains("Error: [FunSlotsServerClient]", log);
            // Without a server, the error data has code 0, an empty message and no error list.
            Assert.Contains("errorData = Code: 0, Message: , Errors: null", log);
            Assert.DoesNotContain("on success", log);
        }

        [Fact]
        public void PlainBetAndGarageKeyRequestsParseIntoTheirResponses()
        {
            Loop.Reset("real");

            var state = Data<FunStateResponse>(new FunStateRequest("fruit"));
            // The cast is needed because Bets holds longs.
            Assert.Contains((long)state.DefaultBet, state.Bets);

            var barrel = Data<FunPirateBarrelGameResponse>(new FunPirateBarrelGameRequest { LinesCount = 5, BetLine = 3 });
            Assert.InRange(barrel.Dice, 1, 5);
            // 5 lines at bet 3 make 15 per step. For example, dice 3 gives 30, and any dice above
            // 1 also gives one life.
            Assert.Equal((barrel.Dice - 1) * 15, barrel.Scores);
            Assert.Equal(barrel.Dice > 1 ? 1 : 0, barrel.Life);

            // The key index sent, 4, comes back as Item. The scores are Coef times the one line at
            // bet 2.
            var key = Data<FunGarageFreeGameResponse>(new FunGarageKeyGameRequest(4) { LinesCount = 1, BetLine = 2 });
            Assert.Equal(4, key.Item);
            Assert.Equal(key.Coef * 2, key.Scores);
        }

        [Fact]
        public void AGetRequestCarriesItsParametersInTheQuery()
        {
            // The stand-in reads "version" from the query only (and a step's bet from the form only).
            Loop.Reset("real");

            Assert.Equal(2, Data<FunProductsBundleResponse>(new FunProductsBundleRequest { Version = 1 }).Items.Count);
            Assert.Empty(Data<FunProductsBundleResponse>(new FunProductsBundleRequest { Version = 2 }).Items);
        }

        [Fact]
        public void AnErrorInTheAnswerGoesToTheErrorCallback()
        {
            Loop.Reset("real");

            // Zero lines is refused with code 400, and the first error names the "lines" domain.
            // No response is passed, because only the error callback runs.
            var (response, error) = Send(new FunSafeGameRequest("sweetlife") { LinesCount = 0, BetLine = 1 });
            Assert.Null(response);
            Assert.Equal(400, error.Code);
            Assert.Equal("lines", error.Errors[0].Domain);

            (response, error) = Send(new FunGarageKeyGameRequest(9) { LinesCount = 1, BetLine = 1 });
            Assert.Null(response);
            Assert.Equal("key", error.Errors[0].Domain);
        }
    }
}
