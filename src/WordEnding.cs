/*
 * Holds a base word and three endings in serialized fields; both methods return an empty string
 * for any number given.
 */
using UnityEngine;

public class WordEnding : MonoBehaviour {
	[SerializeField]
	private string baseWord, end0, end1, end2;
	
	public string GetAgreedWord(double i) {
		return "";
	}

	private string Agree(double i) {
		return "";
		
	}
}
