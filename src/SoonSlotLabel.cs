/*
 * Replaces this label's text with the session's upcoming slot name when one is set.
 */
using Core.Server;

using UnityEngine;

public class SoonSlotLabel : MonoBehaviour {
	void Start() {
		var thisLabel = gameObject.GetComponent<UILabel>();
		
		if (thisLabel != null && !string.IsNullOrEmpty(SessionData.Instance.SoonSlotName))
			thisLabel.text = SessionData.Instance.SoonSlotName;
	}
}
