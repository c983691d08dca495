/*
 * Describes a list of gifts plus an int reward; each UserGiftItem carries a long date and two
 * strings. ToString builds the outer line from the reward and, through StringUtil.List2Str, from
 * each item's own ToString.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Core.Server.Response {
    public sealed class FunUserGiftListResponse {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunUserGiftListResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("Reward: {0}, " +
				 "Gifts: {1}",
				 Reward,
				 StringUtil.List2Str(Gifts));
	}

	public sealed class UserGiftItem {
	    //------------------------------------------------------
	    //
	    // Constructors
	    //
	    //------------------------------------------------------
	    public UserGiftItem() {}

	    //------------------------------------------------------
	    //
	    // Methods
	    //
	    //------------------------------------------------------

	    public override string ToString() {
                return string.Format("Date: {0}, " +
				     "Uuid: {1}, " +
				     "SocialId: {2}",
				     Date,
				     Uuid,
				     SocialId);
		
	    }

	    //------------------------------------------------------
	    //
	    // Properties
	    //
	    //------------------------------------------------------
	    public long Date { get; set; }
	    /// <summary>
	    /// This property is private but marked with JsonProperty. Newtonsoft fills non-public
	    /// members that carry this attribute, so the uuid key is still read, even though outside
	    /// deserialization only ToString can show the value.
	    /// </summary>
	    [JsonProperty(PropertyName = "uuid")]
	    private string Uuid { get; set; }
	    [JsonProperty(PropertyName = "socialId")]
	    private string SocialId { get; set; }
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public int Reward { get; set; }
	/// <summary>
	/// This is a public field, not a property; Newtonsoft still maps public fields by default.
	/// </summary>
	public IList<UserGiftItem> Gifts;
    }
}
