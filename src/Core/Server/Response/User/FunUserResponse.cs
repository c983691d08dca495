/*
 * Describes a user snapshot: level, balance and id as longs, two bool flags, a list of strings, a
 * string-to-string map, and three nested objects (FunExpData, FunStatusData,
 * FunAccumulativeBonusData). Every property has an explicit JSON key. ToString prints the nested
 * objects through their own ToString overrides and the collections through StringUtil.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Core.Server.Response.User {
    public class FunUserResponse {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunUserResponse() { }

        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public override string ToString() {
            // The format string uses placeholders {0} to {9} for exactly ten arguments. Adding a
            // property means adding both a placeholder and an argument in the same position, since
            // a placeholder index past the argument count makes string.Format throw
            // FormatException.
            return string.Format(
			     "Level: {0}, " +
			     "ExpData: {1}, " +
			     "Balance: {2}, " +
			     "StatusData: {3}, " +
			     "AccBonusData: {4}, " +
			     "ObtainedBonuses: {5}, " +
			     "BonusProductsUnavailable: {6}, " +
			     "NewYearProductsUnavailable: {7}, " +
			     "Id: {8}, " +
			     "ProfileRefs: {9}",
			     Level, ExpData, Balance, StatusData, AccBonusData,
			     StringUtil.List2Str(ObtainedBonuses),
			     BonusProductsUnavailable,
			     NewYearProductsUnavailable,
			     Id,
			     StringUtil.Dic2Str(ProfileRefs));
        }

        //------------------------------------------------------
        //
        // Properties
        //
        //------------------------------------------------------
        [JsonProperty(PropertyName = "level")]
        public long Level { get; set; }
        /// <summary>
        /// This nested object is null when it is absent, and it then prints as empty text in
        /// ToString.
        /// </summary>
        [JsonProperty(PropertyName = "expData")]
        public FunExpData ExpData { get; set; }
        [JsonProperty(PropertyName = "balance")]
        public long Balance { get; set; }
        [JsonProperty(PropertyName = "statusData")]
        public FunStatusData StatusData { get; set; }
        [JsonProperty(PropertyName = "accBonusData")]
        public FunAccumulativeBonusData AccBonusData { get; set; }
        [JsonProperty(PropertyName = "obtainedBonuses")]
	public IList<string> ObtainedBonuses { get; set; }
        [JsonProperty(PropertyName = "bonusProductsUnavailable")]
        public bool BonusProductsUnavailable { get; set; }
        [JsonProperty(PropertyName = "newYearProductsUnavailable")]
        public bool NewYearProductsUnavailable { get; set; }
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }
        [JsonProperty(PropertyName = "profileRefs")]
        public IDictionary<string, string> ProfileRefs { get; set; }
    }
}
