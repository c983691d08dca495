/*
 * Swings the object about Z with angle sin(time × speed) × rotateInterval, so rotateInterval is
 * the peak angle in degrees.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class RopeAnimation : MonoBehaviour {

		[SerializeField]
		float rotateInterval = 2f;
		[SerializeField]
		float speed = 1f;

		void FixedUpdate () {
			
			float angle = Mathf.Sin (Time.time * speed) * rotateInterval;
			Quaternion q = new Quaternion();
			q.eulerAngles = new Vector3 (0, 0, angle);
			this.transform.localRotation = q;
		}
	}
}
