/*
 * Holds four int arrays for one spin: three as properties and Scores as a public field. All are
 * null until assigned, since the constructor sets nothing. ToString renders each array through
 * StringUtil.Array2Str, so that helper decides how a null or empty array prints.
 */
namespace Core.Server.Response.Spin {
    public class FunSpinData {
        //------------------------------------------------------
        //
        // Properties
        //
        //------------------------------------------------------
        public int[] Symbols { get; set; }
        public int[] WinLines { get; set; }
        public int[] WinLinesLength { get; set; }
        /// <summary>
        /// This is a field, not a property; Newtonsoft still maps public fields by default.
        /// </summary>
        public int[] Scores;

        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunSpinData() { }

        //------------------------------------------------------
        //
        // Methods
        //
        //------------------------------------------------------
        public override string ToString() {
            return string.Format("Symbols: {0}, WinLines: {1}, WinLinesLength: {2}, Scores: {3}",
				 StringUtil.Array2Str(Symbols),
				 StringUtil.Array2Str(WinLines),
				 StringUtil.Array2Str(WinLinesLength),
				 StringUtil.Array2Str(Scores));
        }
    }
}
