// Stand-in for the game server's bonus games of the newer slots (the real game's maths is not rebuilt
// here): the rules of this stand-in only. A spin whose bonus flags are set leaves a round waiting
// for the user in that game; each action answers one pick of it, paying Coef x the spin's total bet.
// - garage "selectkey": one of two boxes holds a key (half the time); a key opens the next of five
//   locks, Coef 1..5; an empty box ends the round, the fifth lock too. A spin with exactly two bonus
//   symbols earns a double key; with 9 of them saved, "superkey=1" spends them all and the pick
//   surely holds a key.
// - garage "selectbox": five boxes; each holds the stop (item 0, one in five: the round ends) or a
//   tool (item 1..8, Coef 1..5). Tools 1..3 fill their red column; the fifth in a column also pays
//   the column's coefficients, and empties it. The round ends after the fifth box.
// - haunter, keks, monkey2, resident "safe" then "door": Picks[game] picks; each pays Coef 1..5, or
//   (one in six) misses: the miss costs the life that a spin of LifeBetUsd or more wins, else ends
//   the round. After the last pick startDoor = 1 and one "door" pick wins Coef 2..10 half the time.
namespace GameServer;

public sealed class BonusRound
{
    public string Action;               // what the round takes next
    public decimal Bet;                 // the total bet of the spin that won it
    public int Picks;
    public int Lives;
}

public sealed record BonusPick(decimal Score, int Coef, int Lives, int Item = 0, int StartDoor = 0);

public static class NewerSlotsBonus
{
    public const int Locks = 5, Boxes = 5, ColumnSize = 5, KeysForSuperKey = 9;
    public const decimal LifeBetUsd = 10m;

    // The first stage's picks of the picks-then-door games.
    public static readonly Dictionary<string, int> Picks = new Dictionary<string, int>
    {
        ["haunter"] = 5, ["keks"] = 5, ["monkey2"] = 5, ["resident"] = 4,
    };

    private static readonly Dictionary<(User, string), List<BonusRound>> Rounds = new Dictionary<(User, string), List<BonusRound>>();
    private static readonly Dictionary<User, int> DoubleKeys = new Dictionary<User, int>();
    private static readonly Dictionary<User, (int Count, int Coefs)[]> Columns = new Dictionary<User, (int, int)[]>();

    public static bool Plays(string game) => game == "garage" || Picks.ContainsKey(game ?? string.Empty);

    public static int DoubleKeysOf(User u) => DoubleKeys.TryGetValue(u, out var n) ? n : 0;

    // After a spin: the rounds its flags won (played in any order) and garage's double keys.
    public static void Spun(User u, string game, SpinResult r, decimal bet)
    {
        if (game == "garage" && r.Symbols.Count(s => s == Slots.BonusSymbol) == 2)
            DoubleKeys[u] = Math.Min(DoubleKeysOf(u) + 1, KeysForSuperKey + 1);
        var won = r.Bonuses.Where(b => b.Value == 1).Select(b => b.Key == "supergame" ? "safe" : b.Key)
            .Select(action => new BonusRound { Action = action, Bet = bet, Lives = bet >= Store.InCurrency(u, LifeBetUsd) ? 1 : 0 });
        if (won.Any())
            Rounds[(u, game)] = won.ToList();
    }

    // The waiting round of this game that takes this action, or null.
    public static BonusRound Waiting(User u, string game, string action) =>
        Rounds.TryGetValue((u, game ?? string.Empty), out var rounds) ? rounds.FirstOrDefault(r => r.Action == action) : null;

    private static void End(User u, string game, BonusRound round) => Rounds[(u, game)].Remove(round);

    private static int Coef(int min = 1, int max = 5) => Random.Shared.Next(min, max + 1);

    public static BonusPick SelectKey(User u, string game, BonusRound round, bool superKey)
    {
        if (superKey)
            DoubleKeys[u] = 0;
        if (!superKey && Random.Shared.Next(2) == 0)
        {
            End(u, game, round);
            return new BonusPick(0, 0, 0);
        }
        var coef = Coef();
        if (++round.Picks == Locks)
            End(u, game, round);
        return new BonusPick(coef * round.Bet, coef, Locks - round.Picks);
    }

    public static BonusPick SelectBox(User u, string game, BonusRound round)
    {
        round.Picks++;
        if (Random.Shared.Next(5) == 0)
        {
            End(u, game, round);
            return new BonusPick(0, 0, 0);
        }
        if (round.Picks == Boxes)
            End(u, game, round);
        int item = Random.Shared.Next(1, 9), coef = Coef(), paid = coef;
        if (item <= 3)
        {
            if (!Columns.TryGetValue(u, out var columns))
                Columns[u] = columns = new (int, int)[3];
            var column = columns[item - 1];
            columns[item - 1] = column = (column.Count + 1, column.Coefs + coef);
            if (column.Count == ColumnSize)
            {
                paid += column.Coefs;
                columns[item - 1] = (0, 0);
            }
        }
        return new BonusPick(paid * round.Bet, coef, Boxes - round.Picks, item);
    }

    public static BonusPick Safe(User u, string game, BonusRound round)
    {
        var last = ++round.Picks == Picks[game];
        var miss = Random.Shared.Next(6) == 0;
        if (miss && round.Lives == 0)
        {
            End(u, game, round);
            return new BonusPick(0, 0, 0);
        }
        if (miss)
            round.Lives--;
        if (last)
            round.Action = "door";
        var coef = miss ? 0 : Coef();
        return new BonusPick(coef * round.Bet, coef, round.Lives, StartDoor: last ? 1 : 0);
    }

    public static BonusPick Door(User u, string game, BonusRound round)
    {
        End(u, game, round);
        var coef = Random.Shared.Next(2) == 0 ? 0 : Coef(2, 10);
        return new BonusPick(coef * round.Bet, coef, 0);
    }
}
