/*
 * Defines two history-entry types. CashierHistoryItem is a Newtonsoft.Json model of one cashier
 * history entry with amount, currency, rate, bonus, timestamp and method names. UnitedHistoryItem
 * is a plain class with a similar set of values plus status, direction, method and requisites.
 * UnitedHistoryItem keeps Bonus nullable, while CashierHistoryItem uses a plain double.
 */
using Newtonsoft.Json;

/// <summary>
/// Not a JSON model, since it has no JsonProperty attributes. It lives in the global namespace,
/// outside Core.Server.Response.Cashier.
/// </summary>
public class UnitedHistoryItem
{
    public UnitedHistoryItem()
    {
    }
        
    public string Id { get; set; }
    public string SysName { get; set; }
    public string Name { get; set; }
    public double Sum { get; set; }
    /// <summary>
    /// Nullable, so an entry can carry no bonus at all; ToString prints a missing bonus as 0.
    /// </summary>
    public double? Bonus { get; set; }
    public long Date { get; set; }
    public string Status { get; set; }
    public string Direction { get; set; }
    public string Method { get; set; }
    public string Requisites { get; set; }
        
    public override string ToString()
    {
        // The HasValue check replaces a null bonus with 0, so an item without a bonus shows
        // "Bonus: 0" rather than empty text.
        return string.Format("Id: {0}, SysName: {1}, Name: {2}, Sum: {3}, Bonus: {4}, Date: {5}, Status: {6}, Direction: {7}, Method: {8}, Requisites: {9}",
            Id, SysName, Name, Sum, Bonus.HasValue ? Bonus.Value : 0, Date, Status, Direction, Method, Requisites);
    }
}

namespace Core.Server.Response.Cashier
{
    public sealed class CashierHistoryItem
    {
        public CashierHistoryItem()
        {
        }
            
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        
        [JsonProperty(PropertyName = "sysname")]
        public string SysName { get; set; }
        
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "sum")]
        public double Sum { get; set; }
        
        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }
        
        [JsonProperty(PropertyName = "rate")]
        public double Rate { get; set; }
        
        /// <summary>
        /// Unlike UnitedHistoryItem.Bonus this is not nullable, so a missing bonus key leaves 0.
        /// </summary>
        [JsonProperty(PropertyName = "bonus")]
        public double Bonus { get; set; }
        
        [JsonProperty(PropertyName = "dt")]
        public long Date { get; set; }
            
        [JsonProperty(PropertyName = "method_sysname")]
        public string MethodSysName { get; set; }

        [JsonProperty(PropertyName = "method_name")]
        public string MethodName { get; set; }

        public override string ToString()
        {
            // Lists every mapped property, in a different order from the declarations, with
            // SysName last.
            return string.Format("Id: {0}, Name: {1}, Sum: {2}, Currency: {3}, Rate: {4}, Bonus: {5}, Date: {6}, MethodName: {7}, MethodSysName: {8}, SysName: {9}",
                                  Id, Name, Sum, Currency, Rate, Bonus, Date, MethodName, MethodSysName, SysName);
        }
    }
}
