/*
 * Base for card views: a card descriptor, an open flag and a state reset.
 */
using UnityEngine;

public abstract class AbstractCardController : MonoBehaviour {
	public abstract UnitySlot.CardDescriptor card { get; set; }
	public abstract bool openCard { get; set; } 

	public abstract void ResetState();
}
