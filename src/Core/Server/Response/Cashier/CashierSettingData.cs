/*
 * Describes the settings of one cashier payment method as read by Newtonsoft.Json. These include
 * its names and action, cashier and billing identifiers, a disabled flag and rebill numbers. They
 * also include deposit and cashout limits as CurrencyRange objects and the form fields as
 * CashierFields. The class only holds data and has a ToString for logging.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.Cashier
{
    public sealed class CashierSettingData
    {
        public CashierSettingData()
        {
        }

        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        /// <summary>
        /// CashierId and BillingId are nullable, so a JSON null or a missing id stays null instead
        /// of 0.
        /// </summary>
        [JsonProperty(PropertyName = "cashier_id")]
        public int? CashierId { get; set; }

        [JsonProperty(PropertyName = "cashier")]
        public string Cashier { get; set; }

        [JsonProperty(PropertyName = "cashier_domain")]
        public string CashierDomain { get; set; }

        [JsonProperty(PropertyName = "billing_id")]
        public int? BillingId { get; set; }

        [JsonProperty(PropertyName = "billing")]
        public string Billing { get; set; }

        /// <summary>
        /// A missing disabled key leaves false.
        /// </summary>
        [JsonProperty(PropertyName = "disabled")]
        public bool IsDisabled { get; set; }

        [JsonProperty(PropertyName = "rebill_numbers")]
        public List<string> RebillNumbers { get; set; }

        [JsonProperty(PropertyName = "deposit_range")]
        public CurrencyRange DepositRange { get; set; }

        [JsonProperty(PropertyName = "cashout_range")]
        public CurrencyRange CashoutRange { get; set; }

        [JsonProperty(PropertyName = "fields")]
        public CashierFields Fields { get; set; }

        public override string ToString()
        {
            // A null CashierId or BillingId prints as empty text, while the ranges and fields
            // print through their own ToString.
            return string.Format("Fields: {0}, CashoutRange: {1}, RebillNumbers: {2}, Billing: {3}, CashierDomain: {4}, Cashier: {5}, Action: {6}, SysName: {7}, Name: {8}, CashierId: {9}, BillingId: {10}, IsDisabled: {11}, DepositRange: {12}", 
                Fields, CashoutRange, RebillNumbers, Billing, CashierDomain, Cashier, Action, SysName, Name, CashierId, BillingId, IsDisabled, DepositRange);
        }
    }
}
