/*
 * One history slot; each call leaves exactly one of its red or black markers active.
 */
using UnityEngine;

namespace Island
{
	public class DGHistoryitem : MonoBehaviour
	{
		public GameObject Red;
		public GameObject Black;
		
		public void SetRed()
		{
			Black.SetActive(false);
			Red.SetActive(true);

		}

		public void SetBlack()
		{
			Black.SetActive(true);
			Red.SetActive(false);
		}
	}
}
