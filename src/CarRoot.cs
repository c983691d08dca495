/*
 * Every time this object is enabled, it makes the bottom transform a child of this object again.
 */
using UnityEngine;

public class CarRoot : MonoBehaviour {

	[SerializeField]
	private Transform bottom;

    private void OnEnable()
    {
        bottom.SetParent(transform);
    }
}
