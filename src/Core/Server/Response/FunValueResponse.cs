/*
 * Boxes one value of type T in a settable property. ToString formats it through string.Format,
 * which prints a null Value as empty text and otherwise uses the value's own ToString.
 */
namespace Core.Server.Response {
    public class FunValueResponse<T> {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunValueResponse() {}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public T Value { get; set; }

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
            return string.Format("Value: {0}",
				 Value);
	}
    }
}
