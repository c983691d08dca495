/*
 * Empty Start and OnDestroy hooks with no behaviour.
 */
using UnityEngine;

public class OnCashboxLoaded : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnDestroy()
	{
	}
}
