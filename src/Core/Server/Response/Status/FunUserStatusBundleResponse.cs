/*
 * Lists status bundle items, each with an int id, a name and an int points value, together with a
 * version number. The outer ToString prints the version and hands the item list to
 * StringUtil.List2Str, which formats each item through BundleItem.ToString.
 */
using System.Collections.Generic;

namespace Core.Server.Response.Status {
    public class FunUserStatusBundleResponse {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunUserStatusBundleResponse() { }

	/// <summary>
	/// This type is distinct from FunSpecialOfferBundleResponse.BundleItem despite the shared name;
	/// this one has no prices and its Points is an int.
	/// </summary>
	public class BundleItem {
	    //------------------------------------------------------
	    //
	    // Properties
	    //
	    //------------------------------------------------------
	    public int Id { get; set; }
	    public string Name { get; set; }
	    public int Points { get; set; }

	    //------------------------------------------------------
	    //
	    // Constructors
	    //
	    //------------------------------------------------------
	    public BundleItem() {}

	    //------------------------------------------------------
	    //
	    // Methods
	    //
	    //------------------------------------------------------
	    public override string ToString() {
		return string.Format("Id: {0}, " +
				     "Name: {1}, " +
				     "Points: {2}",
				     Id, Name, Points);
	    }
	}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
            return string.Format("Version: {0}, Items: {1}",
                                 Version,
                                 StringUtil.List2Str(Items));
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public int Version { get; set; }
	/// <summary>
	/// If unset this is null, since the constructor fills nothing.
	/// </summary>
	public IList<BundleItem> Items { get; set; }
    }
}
