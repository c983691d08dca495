/*
 * Static tables for font character sets. FontSetsArray holds option names, and fsArray holds the
 * characters of each set at the same index. "Custom Value" has no fsArray entry, so it is the one
 * option without a built-in character list.
 */
using UnityEngine;

public class SFConstants : MonoBehaviour
{

	public static string[] FontSetsArray = {
		"Full Character Set",
		"Uppercase Alphabet",
		"Lowercase Alphabet",
		"Digits Only",
		"Custom Value",
	};
	/// <summary>
	/// The first entry joins uppercase letters, lowercase letters, digits and punctuation into one
	/// string.
	/// </summary>
	public static string[] fsArray = {
		"ABCDEFGHIJKLMNOPQRSTUVWXYZ" + "abcdefghijklmnopqrstuvwxyz" + "0123456789" + ".,;:?!-_~#\"'&()[]|`\\/@°+=*$£€<>%",
		"ABCDEFGHIJKLMNOPQRSTUVWXYZ",
		"abcdefghijklmnopqrstuvwxyz",
		"0123456789",

	};
}
