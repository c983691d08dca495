/*
 * Holds a special-offer bundle as plain settable values: a version number, a duration and a list
 * of nested BundleItem entries, each with a product id, a current and a previous price and a
 * points amount. The outer ToString folds the item list in through StringUtil.List2Str, so each
 * item's own ToString shapes that part of the text.
 */
using System.Collections.Generic;

namespace Assets.Slots.Fun.Scripts.Core.Server.Response {
    internal class FunSpecialOfferBundleResponse {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunSpecialOfferBundleResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("Version: {0}, " +
				 "Duration: {1}, " +
				 "Items: {2}",
				 Version,
				 Duration,
				 StringUtil.List2Str(Items));
	}
	/// <summary>
	/// This nested type is separate from FunUserStatusBundleResponse.BundleItem despite the shared
	/// name; that one has int Points and no prices.
	/// </summary>
	public class BundleItem {
            //------------------------------------------------------
            //
            // Constructors
            //
            //------------------------------------------------------
	    public BundleItem() {}

            //------------------------------------------------------
            //
            // Properties
            //
            //------------------------------------------------------
	    public string ProductId { get; set; }
	    /// <summary>
	    /// Prices are float while Points is long; any value left unset stays 0.
	    /// </summary>
	    public float Price { get; set; }
	    public float OldPrice { get; set; }
	    public long Points { get; set; }

            //------------------------------------------------------
            //
            // Methods
            //
            //------------------------------------------------------

	    public override string ToString() {
                return string.Format("OldPrice: {0}, " +
				     "Price: {1}, " +
				     "ProductId: {2}, " +
				     "Points: {3}",
				     OldPrice,
				     Price,
				     ProductId,
				     Points);
	    }
	}

        //------------------------------------------------------
        //
        // Properties
        //
        //------------------------------------------------------
	public int Version { get; set; }
	/// <summary>
	/// Items is null until assigned, because the constructor fills nothing.
	/// </summary>
	public long Duration { get; set; }
	public IList<BundleItem> Items { get; set; }
    }
}
