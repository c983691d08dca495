// Stand-in for the game server's slot maths (the real game's maths is not rebuilt here): the rules
// of this stand-in only, in one place.
// - 5 reels x 3 rows; a spin draws 15 symbols, cell = reel * 3 + row (row 0 at the top). Symbols
//   1..8 are ordinary, 9 is the bonus symbol, a game may add scatter symbols (Games below). Each
//   cell is drawn at random: ordinary symbols weigh 20 each, the bonus symbol 8, the game's
//   scatters ScatterWeight (6) shared between them (a trigger in about 1 of 60 spins).
// - Lines: Patterns below (the row on each reel); line n is Patterns[n - 1], its bit mask over the
//   cells is LineMasks[n - 1]. 1..9 are the client's slot scenes' lines, 10..21 our own.
// - A played line pays when its first 3, 4 or 5 reels hold the same ordinary symbol:
//   Pay[symbol][length - 3] x betline. Symbol 9 and scatters pay no line.
// - Scatters: when their count anywhere is within the game's trigger range, scatter_win = 2 x bet
//   and the game's free games are won (a new series in "bookofra" also draws a wild symbol 1..8).
// - 3 or more of a flag's bonus symbol (9, or the game's BonusSymbols) set the flags that the game's
//   table entry names; a bonus symbol other than 9 is drawn with the same weight as 9.
// - cardForDouble: a random card index 2..53 (rank + 13 x suit, rank 2..14, suit 0..3; no joker).
namespace GameServer;

// A game's table entry: its scatter symbols, how many of them win (MinScatters..MaxScatters
// anywhere), the free games they give, whether a free-game series draws a wild symbol, the bonus
// flags (SpinResponse: supergame, selectbox, selectkey, superbarrel, superchest) that 3 or more
// bonus symbols set, the scatters' draw weight, and each flag's bonus symbol when not 9.
public sealed record SlotGame(int[] Scatters, int MinScatters, int MaxScatters, int FreeGames, bool Wild, string[] Bonuses,
    int ScatterWeight = 6, int[] BonusSymbols = null)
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
    public readonly Dictionary<string, int> Bonuses = Slots.BonusFlags.ToDictionary(b => b, _ => 0);
    public int Card;

    public decimal Win => Scores.Sum() + ScatterWin;
}

public static class Slots
{
    public const int Reels = 5, Rows = 3, BonusSymbol = 9;

    public static readonly string[] BonusFlags = { "supergame", "selectbox", "selectkey", "superbarrel", "superchest" };

    // By the request's "game"; a game not named here has no scatter, free games or bonus flags.
    // The scatter ids, counts and free games are those the client's slot scenes count.
    public static readonly Dictionary<string, SlotGame> Games = new Dictionary<string, SlotGame>
    {
        ["bookofra"] = new SlotGame(new[] { 10 }, 3, 15, 10, true, new string[0]),
        ["columbus"] = new SlotGame(new[] { 10 }, 3, 15, 10, false, new string[0]),
        ["luckylady"] = new SlotGame(new[] { 13 }, 3, 15, 15, false, new string[0]),
        // exactly 2 ships/islands; rarer, else 2 of 15 would win every 12th spin
        ["sharky"] = new SlotGame(new[] { 10, 11 }, 2, 2, 10, false, new string[0], 2),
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

    public static SpinResult Spin(SlotGame game, int lines, decimal betline, decimal bet)
    {
        var r = new SpinResult { Symbols = Draw(game), Card = Random.Shared.Next(2, 54) };
        var s = r.Symbols;

        for (var line = 1; line <= lines; line++)
        {
            var cells = Patterns[line - 1].Select((row, reel) => s[reel * Rows + row]).ToList();
            var length = cells.TakeWhile(c => c == cells[0]).Count();
            if (length >= 3 && Pay.TryGetValue(cells[0], out var pay))
            {
                r.WinLines.Add(line);
                r.Lengths.Add(length);
                r.Scores.Add(pay[length - 3] * betline);
            }
        }

        var scatters = s.Count(game.Scatters.Contains);
        if (game.FreeGames > 0 && scatters >= game.MinScatters && scatters <= game.MaxScatters)
        {
            r.ScatterWin = 2 * bet;
            r.FreeGames = game.FreeGames;
        }

        for (var i = 0; i < game.Bonuses.Length; i++)
            if (s.Count(c => c == game.BonusSymbolOf(i)) >= 3)
                r.Bonuses[game.Bonuses[i]] = 1;
        return r;
    }

    private static List<int> Draw(SlotGame game)
    {
        var weights = Enumerable.Range(1, 8).Select(sym => (sym, w: 20)).Append((sym: BonusSymbol, w: 8))
            .Concat(game.Scatters.Select(sym => (sym, w: game.ScatterWeight / game.Scatters.Length)))
            .Concat((game.BonusSymbols ?? new int[0]).Where(sym => sym != BonusSymbol).Distinct().Select(sym => (sym, w: 8))).ToList();
        var total = weights.Sum(x => x.w);
        var symbols = new List<int>();
        for (var i = 0; i < Reels * Rows; i++)
        {
            var roll = Random.Shared.Next(total);
            symbols.Add(weights.First(x => (roll -= x.w) < 0).sym);
        }
        return symbols;
    }
}
