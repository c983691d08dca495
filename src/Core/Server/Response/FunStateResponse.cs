/*
 * Carries a list of long bets, a default bet and an experience multiplier, all settable. ToString
 * prints the list through StringUtil.List2Str and the two ints as plain numbers.
 */
using System.Collections.Generic;

namespace Core.Server.Response {
    public class FunStateResponse {
	//------------------------------------------------------
	//
	// Constructors
	//
	//------------------------------------------------------
	public FunStateResponse() {}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	public IList<long> Bets { get; set; }
	/// <summary>
	/// This is an int, unlike the long entries of Bets; if unset it stays 0.
	/// </summary>
	public int DefaultBet { get; set; }
	public int ExpMultiplier { get; set; }

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------

	public override string ToString() {
	    return string.Format("Bets: {0}, " +
				 "DefaultBet: {1}, " +
				 "ExpMultiplier: {2}",
				 StringUtil.List2Str(Bets),
				 DefaultBet,
				 ExpMultiplier);
	}
    }
}
