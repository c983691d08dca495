/*
 * Base for the spin result types in this namespace (Basic, BookOfRa, Fruit2, Garage, Pirate),
 * holding the reel data, the user snapshot and the next-level data they all share. Being abstract,
 * it is only ever created as one of those subclasses. Each subclass builds its ToString as
 * base.ToString() followed by its own fields, so a change here shows up in every subclass's text.
 */
using Core.Server.Response.Spin;
using Core.Server.Response.User;

namespace Core.Server.Response.Spin {
    public abstract class FunAbstractSpinResponse {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	protected FunAbstractSpinResponse() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
            return string.Format("SpinData: {0}, " +
				 "User: {1}, " +
				 "NextLvData: {2}",
				 SpinData,
				 User,
				 NextLvData);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------

	public FunSpinData SpinData { get; set; }
	public FunUserResponse User { get; set; }
	public FunNextLvData NextLvData { get; set; }
    }
}
