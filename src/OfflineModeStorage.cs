/*
 * Serves canned spin results for offline play. The static constructor creates the random generator
 * and fills spinData once, keyed by line. GetSpinData picks a random stored JSON fragment for a
 * line, splices it into Template, deserializes the whole response, then scales the scores by the
 * current game's bet.
 */
using Core.Server.Response;
using Core.Server.Response.Game;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnitySlot;

public static partial class OfflineModeStorage
{
    private static Dictionary<Int32, String[]> spinData;
    private static Random rnd;

    static OfflineModeStorage()
    {
        rnd = new Random();
        if (spinData == null || spinData.Count == 0)
        {
            spinData = new Dictionary<Int32, String[]>();
            FillSpinData();
        }
    }

    #region Base
    /// <summary>
    /// Response envelope with zero balance and fixed level and bonus data; %sym% sits right after
    /// the opening brace of "data" and is followed by ",\"balance\"", so each fragment must be JSON
    /// members with no leading or trailing comma.
    /// </summary>
    private static readonly String Template = "{\"data\":"
         + "{%sym%"
            + ",\"balance\":\"0\""
            + ",\"level\":"
                + "{\"exp\":0"
                + ",\"progress\":0"
                + ",\"points\":\"0\""
                + ",\"current_level\":"
                    + "{\"level\":0"
                    + ",\"sysname\":\"start\""
                    + ",\"name\":\"Начальный\""
                    + ",\"max_exp\":8"
                    + ",\"min_exp\":0"
                    + ",\"min_bet\":1"
                    + ",\"max_bet\":500"
                    + ",\"bonus\":0"
                + "},"
                + "\"next_level\":"
                    + "{\"level\":1"
                    + ",\"sysname\":\"bronze\""
                    + ",\"name\":\"Бронза\""
                + "}"
            + "},"
            + "\"bonus\":"
                + "{\"bonuses_count\":0"
                + ",\"sum\":0"
                + ",\"currency\":\"RUB\""
                + ",\"sysname\":\"stub\""
                + ",\"title\":\"Бонус\""
                + ",\"progress\":0"
            + "}"
        + "},"
        + "\"ttl\":0,"
        + "\"state\":200}";
    #endregion

    #region Spin
    public static SpinResponse GetSpinData(Boolean fiveCardDouble, Int32 line)
    {
        SpinResponse res = null;
        // line must already be a key here, or the indexer throws KeyNotFoundException.
        var collection = spinData[line];
        if (collection != null && collection.Length > 0)
        {
            // The upper bound is exclusive, so a three-item collection yields index 0, 1 or 2.
            String resData = collection[rnd.Next(0, collection.Length)];
            resData = Template.Replace("%sym%", resData);
            var res_ = JsonConvert.DeserializeObject<JsonDataResponse<SpinResponse>>(resData, ServerHelper.jsonSettings);
            if (res_ != null)
                res = res_.Data;
            // Scores are scaled in place; a stored 5 with Bet 10 becomes 50.
            for (Int32 i = 0; i < res.Scores.Count; i++)
                res.Scores[i] = res.Scores[i] * GameState.CurrentGame.Bet;
            if (fiveCardDouble)
                res.CardForDouble = OfflineDouble.GDC();
        }

        // Null when the line's collection is null or empty.
        return res;
    }
    #endregion
}
