using Core.Server.Response;
using Core.Server.Response.Game;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

public static class OfflineDouble
{
    /// <summary>
    /// Parsed anew on every call, so each result is a fresh object. Only cards and win are
    /// replaced; every other field comes back as written here.
    /// </summary>
    private static string Template = "{\"data\":{\"cards\":[8,19,26,39,30],\"win\":1,\"balance\":\"0\",\"level\":{\"exp\":0,\"progress\":0,\"points\":\"0\",\"current_level\":{\"level\":0,\"sysname\":\"start\",\"name\":\"Начальный\",\"max_exp\":10,\"min_exp\":0,\"min_bet\":1,\"max_bet\":500,\"bonus\":0},\"next_level\":{\"level\":1,\"sysname\":\"bronze\",\"name\":\"Бронза\"}},\"bonus\":{\"bonuses_count\":0,\"sum\":0,\"currency\":\"RUB\",\"sysname\":\"stub\",\"title\":\"Бонус\",\"progress\":0}},\"ttl\":0,\"state\":200}";

    static Random rnd;
    static OfflineDouble()
    {
        rnd = new Random();
    }

    public static int cdc; //current double card (with suit and color)
    public static int csdc; //current seen double card (same as cdc, but only with value and without suit)

    /// <summary>
    /// Lies past the highest suited card (rank 14 + 39 = 53), so it never clashes with a dealt card
    /// and PCS returns it unchanged.
    /// </summary>
    static int jCard = 54; // all witch will send server to double, to not use double
    static int aCard = 14; //last card

    static int tCard = 2; //first card

    /// <summary>
    /// firstshowndoublecard
    /// <param name="sssci"> selected server side card index </param>
    /// </summary>
    public static FiveCardsDoubleResponse FCD(int sssci)
    {
        // Server card rank odds: 50% lower, 40% higher, 10% equal to the dealer rank.
        int cardVariant = GOC(50, 40, csdc); //gcv //cardvar //50 and 40 - is percents
        JsonDataResponse<FiveCardsDoubleResponse> response = JsonConvert.DeserializeObject<JsonDataResponse<FiveCardsDoubleResponse>>(Template, ServerHelper.jsonSettings);
        // An equal rank counts as a win, and the joker (54) beats every rank.
        response.Data.Win = csdc > cardVariant ? 0 : 1;
        // The player's cards are dealt around the dealer card that the pick was judged against;
        // the next dealer card, in slot 0, is dealt after them.
        response.Data.Cards = PDC(response.Data.IsWin, 0, cardVariant, sssci); //cardvar 
        response.Data.Cards[0] = GDC();
        return response.Data;
    }

    public static bool RBD()
    {
        if (rnd.Next(1, 101) > 50)
            return true;
        return false;
    }

    /// <summary>
    /// <param name="sc"> server card </param>
    /// <param name="sci"> selected index </param>
    /// </summary>
    public static List<int> PDC(bool win, int newCard, int sc, int sci)
    {
        sc = PCS(sc, true);
        int csc = csdc; //current seen card
        int[] doubleCards = new int[5]; //double cards
        int nextCard; //nc
        // Nothing ranks above an ace, so the upper range collapses to the ace itself.
        if (csc != aCard) nextCard = csc + 1; else nextCard = csc;
        if (win)
        {
            doubleCards[0] = GCWCD(doubleCards, sc, tCard, csc);
            doubleCards[1] = GCWCD(doubleCards, sc, nextCard, aCard);
            doubleCards[2] = GCWCD(doubleCards, sc, tCard, aCard);
        }
        else if (csc <= 5)
        {
            doubleCards[0] = GCWCD(doubleCards, sc, tCard, csc - 1);
            doubleCards[1] = GCWCD(doubleCards, sc, tCard, aCard);
            doubleCards[2] = GCWCD(doubleCards, sc, nextCard, aCard);
        }
        else if (csc > 5 && csc <= 8)
        {
            doubleCards[0] = GCWCD(doubleCards, sc, tCard, csc);
            doubleCards[1] = GCWCD(doubleCards, sc, nextCard, aCard);
            doubleCards[2] = GCWCD(doubleCards, sc, nextCard, aCard);
        }
        else if (csc >= 9)
        {
            doubleCards[0] = GCWCD(doubleCards, sc, tCard, csc - 1);
            doubleCards[1] = GCWCD(doubleCards, sc, tCard, csc);
            // Above an ace, only the joker is left.
            doubleCards[2] = (csc != aCard) ? GCWCD(doubleCards, sc, nextCard, aCard) : jCard;
        }

        List<int> cards = new List<int>();
        cards.Add(newCard);
        int smcci = 0; //small cards current ciphering index
        // Slot 0 holds the dealer card. sci is expected in 1-4, so the other three slots take
        // doubleCards[0..2] in order.
        for (int i = 1; i < 5; i++)
        {
            if (i == sci)
                cards.Add(sc);
            else
            {
                cards.Add(doubleCards[smcci]);
                smcci++;
            }
        }
        return cards;
    }

    //procent random card - PRC ставим false, если не выбрали карту, иначе, бесконечный цикл
    public static int PCS(int c, bool cwd = false)
    {
        if (c != jCard) //если пришла отработка джокером, чтобы оно не сдвигалось
        {
            int n = rnd.Next(0, 4);
            // Suited card = rank + 13 × suit, e.g. rank 10 with n = 2 gives 36.
            int procentCard = n == 0 ? c : (c + (n * 13));
            if (cwd && procentCard == cdc)
                return PCS(c, cwd);
            return procentCard;
        }
        return jCard;
    }

    public static int GDC() //GEt Double Card //getoffdc
    {
        // 5% rank 2, 65% ranks 3-8, 30% ranks 9-14.
        int c = rnd.Next(1, 101);
        if (c <= 5)
            csdc = 2;
        else if (c > 5 && c <= 70) //70-5  // last = 65 //65+5 = 70
            csdc = rnd.Next(3, 9); // 3 - 8 - between "roughly"
        else
            csdc = rnd.Next(9, aCard + 1);

        cdc = PCS(csdc);
        return cdc;

    }

    public static int GOC(int lp, int wp, int cccdc) //GEt Offline Card // cccdc - current card seen double card
    {
        int nr = rnd.Next(1, 101);
        if (nr <= lp) //если получилось 2 или 3 меньше той карты которую сейчас выбираешь
        {
            // The upper bound of rnd.Next is exclusive and nothing ranks below 2, so the equal
            // rank is returned.
            if (cccdc == tCard)
                return cccdc;
            return rnd.Next(tCard, cccdc);
        }
        else if (nr > lp && nr <= lp + wp) // если получилось 5-60 + 60 выборов, если получилось больше 60, чем та карта, которую сейчас выбрали
        {
            if (cccdc == aCard)
                return jCard;
            return rnd.Next(cccdc + 1, aCard + 1);
        }
        else
            return cccdc;
    }

    //gurantee card that not winning
    public static int GCWCD(int[] gcs, int ssc, int sstc = 2, int eeenc = 14) //gurantee card is won't result in win
    {
        int crd = rnd.Next(sstc, eeenc + 1); //cr - card
        int cgc = PCS(crd);
        // Redraws until the card is not already dealt and differs from both the server card and
        // the dealer card. The range must hold such a card or the loop never ends. Unfilled zero
        // slots never match, since PCS returns at least 2.
        while (gcs.Contains(cgc) || cgc == ssc || cgc == cdc)
        {
            crd = rnd.Next(sstc, eeenc + 1);
            cgc = PCS(crd);
        }

        return cgc;
    }

}
