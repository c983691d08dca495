/*
 * Holds a level bonus, a bet list and a slot name as plain settable values. A spin result reaches
 * it through FunAbstractSpinResponse.NextLvData.
 */
using System.Collections.Generic;

namespace Core.Server.Response.Spin {
    public class FunNextLvData {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
	public FunNextLvData() {}

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
            return string.Format("NextLvBonus: {0}, " +
				 "Bets: {1}, " +
				 "NextSlot: {2}",
				 NextLvBonus,
				 StringUtil.List2Str(Bets),
				 NextSlot);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
        public int NextLvBonus { get; set; }
        /// <summary>
        /// These bets are ints, while FunStateResponse.Bets holds longs, so the two lists are not
        /// interchangeable.
        /// </summary>
        public IList<int> Bets { get; set; }
        public string NextSlot { get; set; }
    }
}
