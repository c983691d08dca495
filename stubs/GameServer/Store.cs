// Stand-in for the game server's user database (the real server is not rebuilt here): the users
// registered while this process runs, their keys, sessions, balances and bonuses. Memory only.
using System.Security.Cryptography;

namespace GameServer;

public sealed class User
{
    public long Id;
    public string Login;
    public string Udid;
    public string Email;
    public string Password;
    public string FKey;
    public string Currency;             // "USD" or "RUB"
    public string Mode = "main";        // account mode: "main" (real money) or "fun"
    public decimal Balance;             // real money (balance_main)
    public decimal FunBalance;          // play money (balance_fun)
    public long Exp;                    // real-money bets, for the level
    public decimal Wagered;             // real-money bets towards the next wager bonus
    public long RegDate;                // unix seconds
    public string Referral;
    public string TransactionId;
    public readonly Dictionary<string, string> Personal = new Dictionary<string, string>();
    public readonly List<string> Mobiles = new List<string>();
    public readonly List<UserBonus> Available = new List<UserBonus>();
    public readonly List<UserBonus> Obtained = new List<UserBonus>();
    public readonly Dictionary<string, FreeGames> Free = new Dictionary<string, FreeGames>();    // by game
    public readonly Dictionary<string, Risk> Risks = new Dictionary<string, Risk>();            // by game

    public bool IsUsd => Currency == "USD";
}

public sealed class UserBonus
{
    public long Id;
    public string SysName;
    public string Name;
    public decimal Sum;
    public decimal MinDep;
    public decimal MaxDep;
    public long Date;                   // unix seconds when it was granted
    public long ReadyAt;                // unix seconds from when it may be taken (0: at once)
}

// A user's free games in one slot game: how many are left, and the series' wild symbol (-1: none),
// sent once more with the first free game.
public sealed class FreeGames
{
    public int Left;
    public int Wild = -1;
    public bool WildSent;
    public List<int> Boats = new List<int>();   // "sharky": the cells with a boat
}

// One step of the level ladder: a user is on the last level whose MinExp his experience reaches.
public sealed record Level(int Number, string SysName, string Name, long MinExp, long MaxExp, decimal MaxBetUsd, decimal BonusUsd);

public sealed class Store
{
    public const string SessionCookie = "sid";

    public static readonly Level[] Levels =
    {
        new Level(1, "bronze", "Bronze", 0, 100, 10, 0),
        new Level(2, "silver", "Silver", 100, 5000, 20, 5),
        new Level(3, "gold", "Gold", 5000, 20000, 50, 20),
        new Level(4, "platinum", "Platinum", 20000, 100000, 50, 50),
        new Level(5, "diamond", "Diamond", 100000, 100000, 50, 100),
    };

    private readonly List<User> users = new List<User>();
    private readonly Dictionary<string, User> sessions = new Dictionary<string, User>();
    private long lastId;

    // The lock every handler takes while it reads or changes users.
    public object Sync { get; } = new object();

    public static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    public static Level LevelOf(long exp) => Levels.Last(l => exp >= l.MinExp);

    // Money in the user's currency: RUB amounts are USD amounts times 30.
    public static decimal InCurrency(User user, decimal usd) => user.IsUsd ? usd : usd * 30;

    public User ByUdid(string udid) =>
        string.IsNullOrEmpty(udid) ? null : users.Find(u => u.Udid == udid);

    public User ByEmail(string email) =>
        string.IsNullOrEmpty(email) ? null : users.Find(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public User ByLogin(string login) =>
        string.IsNullOrEmpty(login) ? null : users.Find(u => u.Login == login);

    // A login name as the client sends it back: the user's login, e-mail or device id.
    public User ByAnyName(string name) => ByLogin(name) ?? ByEmail(name) ?? ByUdid(name);

    public User Add(string login, string udid, string email, string password, string currency)
    {
        var id = ++lastId;
        var user = new User
        {
            Id = id,
            Login = string.IsNullOrEmpty(login) ? "player" + id : login,
            Udid = udid,
            Email = email,
            Password = password,
            Currency = currency,
            RegDate = Now(),
        };
        user.Balance = InCurrency(user, 1000m);
        user.FunBalance = 10000m;
        // A new user may take the deposit bonus.
        user.Available.Add(new UserBonus
        {
            Id = id * 100 + 1,
            SysName = "added",
            Name = "Deposit bonus",
            Sum = 100,
            MinDep = InCurrency(user, 10),
            MaxDep = InCurrency(user, 500),
            Date = user.RegDate,
        });
        users.Add(user);
        return user;
    }

    // Gives the user a new fast key and a new session, and returns the session token.
    public string SignIn(User user)
    {
        user.FKey = NewKey();
        var token = NewKey();
        sessions[token] = user;
        return token;
    }

    // The user whose session cookie the request carries, or null.
    public User UserOf(HttpRequest request)
    {
        var token = request.Cookies[SessionCookie];
        return token != null && sessions.TryGetValue(token, out var user) ? user : null;
    }
}

// The win of a user's last spin in one slot game, which the risk game doubles or loses, and the
// dealer's open card for the five-card game.
public sealed class Risk
{
    public decimal Win;
    public int Dealer;
}
