/*
 * Adds WildBonus, FreeGame and ScatterWin to the shared spin fields, all nullable so that a
 * missing value is null rather than 0. ToString lists WildBonus first, unlike the declaration
 * order, and attaches the segment straight onto the base text.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;

namespace Core.Server.Response.Spin {
    public class FunBookOfRaSpinResponse : FunAbstractSpinResponse{
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunBookOfRaSpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
	    return base.ToString() +
		string.Format("WildBonus: {0}, " +
			      "FreeGame: {1}, " +
			      "ScatterWin: {2}",
			      WildBonus,
			      FreeGame,
			      ScatterWin);
	}


	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public int? FreeGame { get; set; }
	/// <summary>
	/// This is long? here, matching ScatterWin in FunBasicSpinResponse.
	/// </summary>
	public long? ScatterWin { get; set; }
	public int? WildBonus { get; set; }
    }
}
