/*
 * Switches InnerRoot on each time this component becomes enabled.
 */
using UnityEngine;

public class EnableOnStart : MonoBehaviour
{
	public GameObject InnerRoot;

	private void OnEnable()
	{
		InnerRoot.SetActive(true);
	}
}
