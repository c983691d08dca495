// Stand-in for the game server's slot maths (the real game's maths is not rebuilt here): the rules
// of this stand-in only, in one place.
// - 5 reels x 3 rows; a spin draws 15 symbols, cell = reel * 3 + row (row 0 at the top). Symbols
//   1..8 are ordinary, 9 is the bonus symbol, a game may add scatter symbols and extra symbols
//   (Games below). Each cell is drawn at random: ordinary and extra symbols weigh 20 each, the bonus
//   symbol 8, the game's scatters ScatterWeight (6) shared between them (a trigger in about 1 of 60
//   spins). A game's scatter is not drawn as an ordinary symbol.
// - Lines: Patterns below (the row on each reel); line n is Patterns[n - 1], its bit mask over the
//   cells is LineMasks[n - 1]. 1..9 are the client's slot scenes' lines, 10..21 our own.
// - A played line pays when its first 3, 4 or 5 reels hold the same ordinary symbol:
//   Pay[symbol][length - 3] x betline. Symbol 9, scatters and extra symbols pay no line.
// - Scatters: when their count anywhere is within the game's trigger range, scatter_win =
//   ScatterPay (2) x bet and the game's free games, if it has any, are won. In free games the
//   scatters weigh 2, so that a series is seldom extended.
// - Free-game series: "bookofra" draws a wild (book) symbol 1..8 for a new series; in its free
//   games the book symbol on 3 or more reels fills them, and every played line pays
//   Pay[book][reels - 3] x betline (free_lines, free_scores). "sharky" (a spin holds one ship (10)
//   and one island (11) at most) keeps boats: a series starts with a boat on the ship; each free
//   game moves the boats one reel on (off the last reel they go), puts a boat on the ship, sinks the
//   boats under a shark (13), and every chest (7) under a boat or next to it pays ChestPay x bet, in
//   the client's order (freegame_scores).
// - "secretelixir": reel 5 holds the multipliers 1, 2, 3, 5, 10, 20 (1 weighing most); lines pay on
//   reels 1..4 (3 or 4 of a kind) times the multiplier on reel 5 of the line.
// - 3 or more of a flag's bonus symbol (9, or the game's BonusSymbols) set the flags that the game's
//   table entry names (NewerSlotsBonus.cs and ClassicBonuses.cs play the bonus games); a bonus symbol
//   other than 9 is drawn with the same weight as 9.
// - cardForDouble: a random card index 2..53 (rank + 13 x suit, rank 2..14, suit 0..3; no joker).
namespace GameServer;

// A game's table entry: its scatter symbols, how many of them win (MinScatters..MaxScatters
// anywhere), the free games they give, whether a free-game series draws a wild symbol, the bonus
// flags (SpinResponse: supergame, selectbox, selectkey, superbarrel, superchest) that 3 or more
// bonus symbols set, the scatters' draw weight and pay (x bet), the extra symbols drawn, whether
// its free games keep boats, whether reel 5 holds multipliers, and each flag's bonus symbol when not 9.
public sealed record SlotGame(int[] Scatters, int MinScatters, int MaxScatters, int FreeGames, bool Wild, string[] Bonuses,
    int ScatterWeight = 6, decimal ScatterPay = 2, int[] Extra = null, bool Boats = false, bool MultiplierReel = false,
    int[] BonusSymbols = null)
{
    public int BonusSymbolOf(int flag) => BonusSymbols?[flag] ?? Slots.BonusSymbol;
}

public sealed class SpinResult
{
    public List<int> Symbols;
    public readonly List<int> WinLines = new List<int>();
    public readonly List<int> Lengths = new List<int>();
    public readonly List<decimal> Scores = new List<decimal>();
    public decimal ScatterWin;
    public int FreeGames;                                   // won by this spin
    public readonly List<int> FreeLines = new List<int>();  // free games: the book's lines, their total
    public decimal FreeScore;
    public readonly List<decimal> ChestScores = new List<decimal>();
    public readonly Dictionary<string, int> Bonuses = Slots.BonusFlags.ToDictionary(b => b, _ => 0);
    public int Card;

    public decimal Win => Scores.Sum() + ScatterWin + FreeScore + ChestScores.Sum();
}

public static class Slots
{
    public const int Reels = 5, Rows = 3, BonusSymbol = 9;

    public static readonly string[] BonusFlags = { "supergame", "selectbox", "selectkey", "superbarrel", "superchest" };

    // By the request's "game"; a game not named here has no scatter, free games or bonus flags.
    // The scatter ids, counts and free games are those the client's slot scenes count.
    public static readonly Dictionary<string, SlotGame> Games = new Dictionary<string, SlotGame>
    {
        // The line slots' scatters weigh 12, so that they win about once in 20 spins.
        ["bookofra"] = new SlotGame(new[] { 10 }, 3, 15, 10, true, new string[0], 12),
        ["columbus"] = new SlotGame(new[] { 10, 11, 12 }, 3, 15, 10, false, new string[0], 12),
        ["luckylady"] = new SlotGame(new[] { 13 }, 3, 15, 15, false, new string[0], 12),
        // a ship and an island (its reels hold one of each at most); the client counts 5 x bet of
        // their scatter win as theirs.
        ["sharky"] = new SlotGame(new[] { 10, 11 }, 2, 2, 10, false, new string[0], 8, 5, new[] { 13 }, Boats: true),
        ["oliversbar"] = new SlotGame(new[] { 15 }, 3, 15, 20, false, new string[0], 12),
        ["secretelixir"] = new SlotGame(new[] { 12 }, 3, 12, 12, false, new string[0], 12, MultiplierReel: true),
        ["bananas"] = new SlotGame(new[] { 13 }, 3, 15, 45, false, new string[0], 12),
        // scatter wins without free games
        ["justjewels"] = new SlotGame(new[] { 8 }, 3, 15, 0, false, new string[0], 12),
        ["sizzlinghotdeluxe"] = new SlotGame(new[] { 8 }, 3, 15, 0, false, new string[0], 12),
        ["dolphins"] = new SlotGame(new[] { 13 }, 3, 15, 15, false, new string[0]),
        // keys and boxes, both won by the same spin (the client plays them in its keywords' order)
        ["garage"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "selectkey", "selectbox" }),
        ["haunter"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" }),
        ["keks"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" }),
        ["monkey2"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" }),
        ["resident"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" }),
        // The classic slots' bonus games (ClassicBonuses.cs); pirate's chests are symbol 10, bigrobbery's keys 13.
        ["pirate"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "superbarrel", "superchest" }, BonusSymbols: new[] { 9, 10 }),
        ["sweetlife"] = Classic, ["monkey"] = Classic, ["alcatraz"] = Classic, ["fairyland2"] = Classic,
        ["island"] = Classic, ["gnome"] = Classic,
        ["bigrobbery"] = new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" }, BonusSymbols: new[] { 13 }),
    };

    private static SlotGame Classic => new SlotGame(new int[0], 0, 0, 0, false, new[] { "supergame" });

    private static readonly SlotGame Plain = new SlotGame(new int[0], 0, 0, 0, false, new string[0]);

    public static SlotGame Of(string game) => Games.TryGetValue(game ?? string.Empty, out var g) ? g : Plain;

    // Row (0 top, 1 middle, 2 bottom) on each reel.
    public static readonly int[][] Patterns =
    {
        new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 },
        new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 }, new[] { 0, 0, 1, 2, 2 },
        new[] { 2, 2, 1, 0, 0 }, new[] { 1, 2, 2, 2, 1 }, new[] { 1, 0, 0, 0, 1 },
        new[] { 0, 1, 1, 1, 0 }, new[] { 2, 1, 1, 1, 2 }, new[] { 1, 0, 1, 0, 1 },
        new[] { 1, 2, 1, 2, 1 }, new[] { 0, 1, 0, 1, 0 }, new[] { 2, 1, 2, 1, 2 },
        new[] { 1, 1, 0, 1, 1 }, new[] { 1, 1, 2, 1, 1 }, new[] { 0, 0, 2, 0, 0 },
        new[] { 2, 2, 0, 2, 2 }, new[] { 0, 2, 2, 2, 0 }, new[] { 2, 0, 0, 0, 2 },
    };

    public static readonly int[] LineMasks =
        Patterns.Select(p => p.Select((row, reel) => 1 << (reel * Rows + row)).Sum()).ToArray();

    public static int MaxLines => Patterns.Length;

    // Multiples of the line bet for runs of 3, 4 and 5.
    public static readonly Dictionary<int, decimal[]> Pay = new Dictionary<int, decimal[]>
    {
        [1] = new decimal[] { 5, 10, 25 }, [2] = new decimal[] { 5, 15, 30 },
        [3] = new decimal[] { 10, 20, 50 }, [4] = new decimal[] { 10, 25, 75 },
        [5] = new decimal[] { 15, 40, 100 }, [6] = new decimal[] { 20, 50, 150 },
        [7] = new decimal[] { 25, 100, 250 }, [8] = new decimal[] { 50, 200, 500 },
    };

    public const int Ship = 10, Chest = 7, Shark = 13;
    public const decimal ChestPay = 2;

    // Reel 5's multipliers in "secretelixir" and their draw weights.
    private static readonly (int sym, int w)[] Multipliers = { (1, 60), (2, 15), (3, 10), (5, 8), (10, 5), (20, 2) };

    // In free games the scatters weigh FreeScatterWeight, so that a series is seldom extended.
    public const int FreeScatterWeight = 2;

    public static SpinResult Spin(SlotGame game, int lines, decimal betline, decimal bet, bool free = false) =>
        Evaluate(game, Draw(game, free ? FreeScatterWeight : game.ScatterWeight), lines, betline, bet);

    // A spin's wins on the given symbols.
    public static SpinResult Evaluate(SlotGame game, List<int> s, int lines, decimal betline, decimal bet)
    {
        var r = new SpinResult { Symbols = s, Card = Random.Shared.Next(2, 54) };
        var reels = game.MultiplierReel ? Reels - 1 : Reels;

        for (var line = 1; line <= lines; line++)
        {
            var cells = Patterns[line - 1].Take(reels).Select((row, reel) => s[reel * Rows + row]).ToList();
            var length = cells.TakeWhile(c => c == cells[0]).Count();
            if (length >= 3 && !game.Scatters.Contains(cells[0]) && Pay.TryGetValue(cells[0], out var pay))
            {
                var multiplier = game.MultiplierReel ? s[(Reels - 1) * Rows + Patterns[line - 1][Reels - 1]] : 1;
                r.WinLines.Add(line);
                r.Lengths.Add(length);
                r.Scores.Add(pay[length - 3] * betline * multiplier);
            }
        }

        var scatters = s.Count(game.Scatters.Contains);
        if (game.Scatters.Length > 0 && scatters >= game.MinScatters && scatters <= game.MaxScatters)
        {
            r.ScatterWin = game.ScatterPay * bet;
            r.FreeGames = game.FreeGames;
        }

        for (var i = 0; i < game.Bonuses.Length; i++)
            if (s.Count(c => c == game.BonusSymbolOf(i)) >= 3)
                r.Bonuses[game.Bonuses[i]] = 1;
        return r;
    }

    // A new free-game series: "sharky" puts its first boat on the first ship.
    public static void StartSeries(SlotGame game, FreeGames free, List<int> s)
    {
        free.Boats.Clear();
        if (game.Boats && s.IndexOf(Ship) >= 0)
            free.Boats.Add(s.IndexOf(Ship));
    }

    // What a free game of the series adds to its spin result: the book's lines or the chests' prizes.
    public static void PlayFree(SlotGame game, FreeGames free, SpinResult r, int lines, decimal betline)
    {
        var s = r.Symbols;
        if (game.Wild && free.Wild > 0)
        {
            var reels = Enumerable.Range(0, Reels).Count(reel => s.Skip(reel * Rows).Take(Rows).Contains(free.Wild));
            if (reels >= 3 && Pay.TryGetValue(free.Wild, out var pay))
            {
                r.FreeLines.AddRange(Enumerable.Range(1, lines));
                r.FreeScore = lines * pay[reels - 3] * betline;
            }
        }
        if (game.Boats)
        {
            var boats = free.Boats.Select(b => b + Rows).Where(b => b < Reels * Rows).ToList();
            if (s.IndexOf(Ship) >= 0)
                boats.Add(s.IndexOf(Ship));
            for (var i = 0; i < s.Count; i++)
                if (s[i] == Shark)
                    boats.Remove(i);
            free.Boats = boats;
            // The boat's own cell, then its neighbours (up, right): the client's order of dives.
            var dives = new[] { (-1, -1), (-1, 0), (-1, 1), (0, -1), (0, 1), (1, -1), (1, 0), (1, 1) };
            foreach (var boat in boats)
            {
                if (s[boat] == Chest)
                    r.ChestScores.Add(ChestPay * betline * lines);
                foreach (var (up, right) in dives)
                {
                    var target = boat - up + right * Rows;
                    if (target >= 0 && target < s.Count && !(up == 1 && target % Rows == Rows - 1) && !(up == -1 && target % Rows == 0)
                        && s[target] == Chest)
                        r.ChestScores.Add(ChestPay * betline * lines);
                }
            }
        }
    }

    private static List<int> Draw(SlotGame game, int scatterWeight)
    {
        var weights = Enumerable.Range(1, 8).Except(game.Scatters).Concat(game.Extra ?? new int[0]).Select(sym => (sym, w: 20))
            .Append((sym: BonusSymbol, w: 8))
            .Concat(game.Scatters.Select(sym => (sym, w: Math.Max(1, scatterWeight / game.Scatters.Length))))
            .Concat((game.BonusSymbols ?? new int[0]).Where(sym => sym != BonusSymbol).Distinct().Select(sym => (sym, w: 8))).ToList();
        var symbols = new List<int>();
        for (var i = 0; i < Reels * Rows; i++)
        {
            var symbol = Pick(game.MultiplierReel && i >= (Reels - 1) * Rows ? Multipliers : weights);
            while (game.Boats && game.Scatters.Contains(symbol) && symbols.Contains(symbol))
                symbol = Pick(weights);
            symbols.Add(symbol);
        }
        return symbols;
    }

    private static int Pick(IList<(int sym, int w)> weights)
    {
        var roll = Random.Shared.Next(weights.Sum(x => x.w));
        return weights.First(x => (roll -= x.w) < 0).sym;
    }
}
