/*
 * Each time this object is enabled, it shows only the first of three bonus objects and hides the
 * other two.
 */
using UnityEngine;

public class BonusesController : MonoBehaviour {

	[SerializeField]
	private GameObject Bonus1;
	[SerializeField]
	private GameObject Bonus2;
	[SerializeField]
	private GameObject Bonus3;

	private void OnEnable()
	{
		Bonus1.SetActive(true);
		Bonus2.SetActive(false);
		Bonus3.SetActive(false);
	}
		
}
