// Stand-in for the game server's cashier (the real server and the payment providers are not rebuilt
// here): the payment methods with their limits, each user's saved cards and cashier history, card
// payments that wait for their payment page, and the demo-coin purchases already credited. Memory only.
namespace GameServer;

// A payment method: its form's path for deposits (null: no deposits) and its limits in USD.
public sealed record PayMethod(string SysName, string Name, string Action, decimal MinIn, decimal MaxIn, decimal MinOut, decimal MaxOut);

// One line of the cashier history: a deposit ("+") or a cash-out ("-", with its requisites and status).
public sealed class Operation
{
    public long Id;
    public string Direction;
    public PayMethod Method;
    public decimal Sum;
    public decimal Bonus;
    public string Currency;
    public long Date;                   // unix milliseconds
    public string Requisites;
    public string Status;               // "new" waiting (it may be cancelled), "canceled"
}

public sealed class CashierAccount
{
    public readonly List<string> Cards = new List<string>();
    public readonly List<Operation> History = new List<Operation>();
}

public sealed class Cashier
{
    // The card the payment page pays with: there is no card form, so it is always this test card.
    public const string PageCard = "4111 11** **** 1111";

    // The secret of FunBalanceRequest's signature, as the client holds it.
    public const string FunBalanceKey = "YOUR_FUN_BALANCE_KEY";

    public static readonly PayMethod[] Methods =
    {
        new PayMethod("cc", "Bank card", "/cashier/pay/card.json", 10, 1000, 20, 1000),
        new PayMethod("qiwi", "QIWI wallet", "/cashier/pay/qiwi.json", 10, 500, 10, 500),
        new PayMethod("mk", "Mobile payment", "/cashier/pay/mobile.json", 10, 100, 0, 0),
        new PayMethod("sms", "Mobile account", null, 0, 0, 10, 100),
    };

    private readonly Dictionary<long, CashierAccount> accounts = new Dictionary<long, CashierAccount>();
    private readonly Dictionary<string, (User User, decimal Sum)> pages = new Dictionary<string, (User, decimal)>();
    private readonly HashSet<string> funTransactions = new HashSet<string>();
    private long lastId;

    public static PayMethod Method(string sysName) => Methods.FirstOrDefault(m => m.SysName == sysName);

    public CashierAccount Of(User user)
    {
        if (!accounts.TryGetValue(user.Id, out var account))
            accounts[user.Id] = account = new CashierAccount();
        return account;
    }

    // Money in: the balance grows by the sum, and every deposit bonus whose least deposit the sum
    // reaches is taken: its percentage of the sum (up to its largest deposit) is added too. Taking the
    // first deposit bonus opens the eight-days bonus, whose first day comes a day later.
    public Operation Deposit(User user, PayMethod method, decimal sum)
    {
        var op = Add(user, "+", method, sum, null, null);
        user.Balance += sum;
        foreach (var bonus in user.Available.Where(b => b.MinDep > 0 && sum >= b.MinDep).ToList())
        {
            var amount = Math.Round(Math.Min(sum, bonus.MaxDep) * bonus.Sum / 100, 2);
            user.Available.Remove(bonus);
            user.Obtained.Add(bonus);
            user.Balance += amount;
            op.Bonus += amount;
            if (bonus.SysName == "added" && !user.Available.Concat(user.Obtained).Any(b => b.SysName == "eightdays1"))
                user.Available.Add(new UserBonus
                {
                    Id = user.Id * 100 + 2, SysName = "eightdays1", Name = "Eight days bonus", Sum = Store.InCurrency(user, 1),
                    Date = Store.Now(), ReadyAt = Store.Now() + 86400,
                });
        }
        return op;
    }

    // Money out: taken from the balance at once and waiting ("new") until it is paid or cancelled.
    public Operation CashOut(User user, PayMethod method, decimal sum, string requisites)
    {
        user.Balance -= sum;
        return Add(user, "-", method, sum, requisites, "new");
    }

    // Cancels a waiting cash-out and gives its sum back; false when there is none with this id.
    public bool Cancel(User user, long id)
    {
        var op = Of(user).History.Find(o => o.Id == id && o.Direction == "-" && o.Status == "new");
        if (op == null)
            return false;
        op.Status = "canceled";
        user.Balance += op.Sum;
        return true;
    }

    // A card payment with a new card waits for its payment page; the token names the page.
    public string AwaitPage(User user, decimal sum)
    {
        var token = Store.NewKey();
        pages[token] = (user, sum);
        return token;
    }

    // The payment page is paid once: the deposit is made and the page's card is kept for rebilling.
    public bool PayPage(string token)
    {
        if (!pages.Remove(token, out var page))
            return false;
        Deposit(page.User, Method("cc"), page.Sum);
        if (!Of(page.User).Cards.Contains(PageCard))
            Of(page.User).Cards.Add(PageCard);
        return true;
    }

    // A demo-coin purchase is credited once per transaction id.
    public bool FirstFunTransaction(string transactionId) => funTransactions.Add(transactionId);

    private Operation Add(User user, string direction, PayMethod method, decimal sum, string requisites, string status)
    {
        var op = new Operation
        {
            Id = ++lastId, Direction = direction, Method = method, Sum = sum, Currency = user.Currency,
            Date = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Requisites = requisites, Status = status,
        };
        Of(user).History.Add(op);
        return op;
    }
}
