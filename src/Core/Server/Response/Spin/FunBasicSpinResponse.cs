/*
 * Extends the shared spin fields with three optional values. Each is nullable, so an absent value
 * stays null rather than 0, and string.Format prints it as empty text. ToString appends its
 * segment directly after the base text.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;

namespace Core.Server.Response.Spin {
    public class FunBasicSpinResponse : FunAbstractSpinResponse{
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunBasicSpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
	    return base.ToString() +
		string.Format("CardForDouble: {0}, " +
			      "FreeGame: {1}, " +
			      "ScatterWin: {2}",
			      CardForDouble,
			      FreeGame,
			      ScatterWin);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public int? CardForDouble { get; set; }
	public int? FreeGame { get; set; }
	public long? ScatterWin { get; set; }
    }
}
