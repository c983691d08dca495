/*
 * Holds an int step, a long remaining time and an int reward under the keys step, remainingTime
 * and reward. The keys are fixed by attribute, and ToString prints all three in that order.
 */
using Newtonsoft.Json;

namespace Core.Server.Response.User {
    public class FunAccumulativeBonusData {
        //------------------------------------------------------
        //
        // Constructors
        //
        //------------------------------------------------------
        public FunAccumulativeBonusData() { }

	//------------------------------------------------------
	//
	// Methods
	//
	//------------------------------------------------------
	public override string ToString() {
            return string.Format("Step: {0}, RemainingTime: {1}, Reward: {2}",
				 Step, RemainingTime, Reward);
	}

	//------------------------------------------------------
	//
	// Properties
	//
	//------------------------------------------------------
	[JsonProperty(PropertyName = "step")]
	public int Step { get; set; }
	/// <summary>
	/// This is a long, unlike its two int neighbours; this type sets no unit for it.
	/// </summary>
	[JsonProperty(PropertyName = "remainingTime")]
	public long RemainingTime { get; set; }
	[JsonProperty(PropertyName = "reward")]
	public int Reward { get; set; }
    }
}
