/*
 * Adds two nullable ints, SuperBarrel and SuperChest, to the shared spin fields and appends them
 * after the base text in ToString. An unset one prints as empty text, because string.Format shows
 * null that way.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;

namespace Core.Server.Response.Spin {
    public class FunPirateSpinResponse : FunAbstractSpinResponse{
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunPirateSpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
	    return base.ToString() +
		string.Format("SuperBarrel: {0}, " +
			      "SuperChest: {1}",
			      SuperBarrel,
			      SuperChest);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public int? SuperBarrel { get; set; }
	public int? SuperChest { get; set; }
    }
}
