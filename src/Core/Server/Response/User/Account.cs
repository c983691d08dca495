/*
 * Describes an account with separate main, fun, actual and points balances, plus a currency
 * record. The computed Balance chooses between FunBalance and MainBalance from SessionData and
 * PopupManager state at the moment of each read or write. The same Account can therefore report
 * different balances as that state changes.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User
{
    public sealed class Account
    {
        [JsonProperty(PropertyName = "mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "balance_main")]
        public double MainBalance { get; set; }

        [JsonProperty(PropertyName = "balance_fun")]
        public double FunBalance { get; set; }

        [JsonProperty(PropertyName = "balance_actual")]
        public double ActualBalance { get; set; }

        [JsonProperty(PropertyName = "balance_points")]
        public double BalancePoints { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public AccountCurrency Currency { get; set; }

        /// <summary>
        /// Reads FunBalance when fun mode is on and the cashbox popup is closed, or whenever real
        /// mode is off; otherwise MainBalance. The setter writes the same balance the getter
        /// reads.
        /// </summary>
        public double Balance { 
            get
            {
                // && binds tighter than ||, so the condition is (IsFun && cashbox closed) ||
                // !IsRealMode. For example, IsFun true, popup open and IsRealMode true gives
                // MainBalance. IsRealMode false gives FunBalance whatever the other two are.
                return SessionData.Instance.IsFun && !PopupManager.IsPopupOpened("CashboxPopup") || !SessionData.Instance.IsRealMode ? FunBalance : MainBalance;
            }
            set
            {
                // Re-evaluates the getter's condition at write time. If session or popup state
                // changes between a read and this write, a read-modify-write can land on the other
                // field.
                if (SessionData.Instance.IsFun && !PopupManager.IsPopupOpened("CashboxPopup") || !SessionData.Instance.IsRealMode)
                {
                    FunBalance = value;
                }
                else
                {
                    MainBalance = value;
                }
            }
        }
        
        public override string ToString()
        {
            return $"Currency: {Currency}, BalancePoints: {BalancePoints}, ActualBalance: {ActualBalance}, FunBalance: {FunBalance}, MainBalance: {MainBalance}, Mode: {Mode}";
        }
    }

    /// <summary>
    /// Currency details carried with the account. Format is kept as a raw string and not applied
    /// here.
    /// </summary>
    public sealed class AccountCurrency
    {
        [JsonProperty(PropertyName = "symbol")]
        public string Symbol { get; set; }

        [JsonProperty(PropertyName = "format")]
        public string Format { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        public override string ToString()
        {
            return $"Symbol: {Symbol}, Format: {Format}, Code: {Code}";
        }
    }
}
