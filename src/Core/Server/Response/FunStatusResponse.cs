/*
 * Wraps a single status string. An unset Status is null, and string.Format prints a null argument
 * as empty text, so ToString then yields just "Status: ".
 */
namespace Core.Server.Response {
    public class FunStatusResponse {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunStatusResponse() { }

        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public override string ToString() {
            return string.Format("Status: {0}",
                                 Status);
        }

        //------------------------------------------------------
        //
        // Properties
        //
        //------------------------------------------------------
        public string Status { get; set; }
    }
}
