// Stand-in for the game server's bonus games of the classic slots (the real game's maths is not
// rebuilt here): the rules of this stand-in only, in one place.
// - A spin that sets bonus flags (Slots.cs) starts those bonuses for the user in that game, in the
//   order of the game's flags; a new spin drops bonuses left unplayed.
// - A bonus is a row of stages, each played with its own /game.json action ("safe", then "door",
//   "door2"). A pick wins with the stage's chance: coef 1..MaxCoef, scores = coef x the spin's bet
//   (betline x lines), credited at once. A miss scores 0 and costs a life.
// - Lives: the stage's Lives; the first stage has one more when the spin's bet reaches LifeBet in a
//   game whose scene gives a spare life for it (helmet, shovel, pistol, umbrella: Spare below).
// - A stage ends after its Wins-th win (0: only when lives run out; -1: as many wins as the spin showed
//   bonus symbols, at most 5) or when its lives run out. Ended by wins it goes on to the next stage:
//   startDoor = 1 on that answer. The last stage ended by wins, or lives run out, end the bonus (lifes 0).
// - The answer: scores, coef, lifes (left in the stage), startDoor, item (picks in the stage), dice
//   (1..6), symbol (a win's gem 1..4, 0 for a miss), balance, level and bonus.
namespace GameServer;

public sealed record BonusStage(string Action, int Lives, int Wins, double Chance, int MaxCoef = 5);

public sealed record BonusRule(bool Spare, params BonusStage[] Stages);

// One started bonus of a user: its rule, the spin's bet, and where it stands.
public sealed class BonusRun
{
    public BonusRule Rule;
    public decimal Bet;
    public int Symbols;
    public int Stage;
    public int Lives;
    public int Wins;
    public int Picks;
}

public static class ClassicBonuses
{
    // The total bet from which a spare life is given (in USD; RUB x 30), as the slots' state gives it:
    // a bet of one line at the lowest bet has none.
    public const decimal LifeBetUsd = 2;

    private static BonusStage Safe(int lives, int wins, double chance = 0.6) => new BonusStage("safe", lives, wins, chance);

    private static BonusStage Door(int wins = 1, string action = "door") => new BonusStage(action, 1, wins, 0.5, 10);

    // By game, then by bonus flag. The wins and picks fit the pick objects of each slot's scene.
    public static readonly Dictionary<string, Dictionary<string, BonusRule>> Rules = new Dictionary<string, Dictionary<string, BonusRule>>
    {
        ["pirate"] = new Dictionary<string, BonusRule>
        {
            ["superbarrel"] = new BonusRule(false, Safe(1, 0, 0.75)),
            ["superchest"] = new BonusRule(false, Safe(1, -1, 0.7)),
        },
        ["sweetlife"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(false, Safe(2, 3, 0.7), Door()) },
        ["monkey"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(true, Safe(1, 3, 0.8), Door()) },
        ["alcatraz"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(true, Safe(1, 4, 0.8), Door(3)) },
        ["fairyland2"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(false, Safe(1, 3, 0.8), Door(10)) },
        ["bigrobbery"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(true, Safe(1, 3, 0.8), Door(), Door(1, "door2")) },
        ["island"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(false, Safe(1, 5, 0.9), Door()) },
        ["gnome"] = new Dictionary<string, BonusRule> { ["supergame"] = new BonusRule(true, Safe(1, 3, 0.8), Door()) },
    };

    // Started bonuses by user id and game, first to play first.
    private static readonly Dictionary<(long, string), List<BonusRun>> Runs = new Dictionary<(long, string), List<BonusRun>>();

    public static void Start(User u, string game, SpinResult spin, decimal bet)
    {
        if (!Rules.TryGetValue(game, out var byFlag))
            return;
        var runs = new List<BonusRun>();
        var rules = Slots.Of(game);
        for (var i = 0; i < rules.Bonuses.Length; i++)
            if (spin.Bonuses[rules.Bonuses[i]] == 1 && byFlag.TryGetValue(rules.Bonuses[i], out var rule))
            {
                var run = new BonusRun { Rule = rule, Bet = bet, Symbols = spin.Symbols.Count(s => s == rules.BonusSymbolOf(i)) };
                Enter(u, run, 0);
                runs.Add(run);
            }
        Runs[(u.Id, game)] = runs;
    }

    private static void Enter(User u, BonusRun run, int stage)
    {
        run.Stage = stage;
        run.Lives = run.Rule.Stages[stage].Lives + (stage == 0 && run.Rule.Spare && run.Bet >= Store.InCurrency(u, LifeBetUsd) ? 1 : 0);
        run.Wins = 0;
        run.Picks = 0;
    }

    // One pick of the user's first started bonus in this game; null when there is none for this action.
    public static Dictionary<string, object> Step(User u, string game, string action, Action<decimal> credit)
    {
        if (!Runs.TryGetValue((u.Id, game ?? string.Empty), out var runs) || runs.Count == 0)
            return null;
        var run = runs[0];
        var stage = run.Rule.Stages[run.Stage];
        if (stage.Action != action)
            return null;

        var picks = ++run.Picks;
        var win = Random.Shared.NextDouble() < stage.Chance;
        var coef = win ? Random.Shared.Next(1, stage.MaxCoef + 1) : 0;
        var score = coef * run.Bet;
        credit(score);
        var wins = stage.Wins < 0 ? Math.Min(5, run.Symbols) : stage.Wins;
        var startDoor = 0;
        if (win)
            run.Wins++;
        else
            run.Lives--;
        if (win && run.Wins == wins)
        {
            if (run.Stage + 1 < run.Rule.Stages.Length)
            {
                startDoor = 1;
                Enter(u, run, run.Stage + 1);
            }
            else
                run.Lives = 0;
        }
        var data = new Dictionary<string, object>
        {
            ["scores"] = score, ["coef"] = coef, ["lifes"] = run.Lives, ["startDoor"] = startDoor, ["item"] = picks,
            ["dice"] = Random.Shared.Next(1, 7), ["symbol"] = win ? Random.Shared.Next(1, 5) : 0,
        };
        if (run.Lives == 0)
            runs.RemoveAt(0);
        return data;
    }
}
