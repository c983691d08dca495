/*
 * Adds three nullable ints to the shared spin fields. A value absent from the data stays null,
 * which string.Format renders as empty text in ToString.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;

namespace Core.Server.Response.Spin {
    public class FunGarageSpinResponse : FunAbstractSpinResponse{
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunGarageSpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
	    return base.ToString() +
		string.Format("CardForDouble: {0}, " +
			      "SelectBox: {1}, " +
			      "SelectKey: {2}",
			      CardForDouble,
			      SelectBox,
			      SelectKey);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public int? CardForDouble { get; set; }
	/// <summary>
	/// SelectBox and SelectKey are separate nullable values, so either can be set without the
	/// other.
	/// </summary>
	public int? SelectBox { get; set; }
	public int? SelectKey { get; set; }
    }
}
