/*
 * Adds two nullable ints and a list of FunFruit2BonusData to the shared spin fields. ToString
 * appends them after the base text and passes the list through StringUtil.List2Str, so each
 * entry's own ToString decides its part.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;
using System.Collections.Generic;

namespace Core.Server.Response.Spin {
    public class FunFruit2SpinResponse : FunAbstractSpinResponse{
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunFruit2SpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
	    return base.ToString() +
		string.Format("FreeGame: {0}, " +
			      "CardForDouble: {1}, " +
			      "BonusData: {2}",
			      FreeGame,
			      CardForDouble,
			      StringUtil.List2Str(BonusData));
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public int? FreeGame { get; set; }
	public int? CardForDouble { get; set; }
	/// <summary>
	/// If unset this is null, since the constructor fills nothing.
	/// </summary>
	public IList<FunFruit2BonusData> BonusData { get; set; }
    }
}
