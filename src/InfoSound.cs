/*
 * Unity component with empty enable and disable callbacks, so attaching it changes nothing.
 */
using UnityEngine;

public class InfoSound : MonoBehaviour {
	
	void OnEnable () {
	}
	
	void OnDisable () {
	}
}
