/*
 * Controls the two colliders that take a red or black pick. Enabling this component switches both
 * on, and choosing either colour switches both off until ResetState switches them back on.
 */
using UnityEngine;

namespace BigRobbery
{
	public class RedBlackPicker : global::RedBlackPicker
	{

		[SerializeField]
		Collider redPickerCollider;

		[SerializeField]
		Collider blackPickerCollider;

		/// <summary>
		/// The body is empty, so none of the base class's Awake logic runs for this subclass.
		/// </summary>
		public override void Awake()
		{

		}

		void OnEnable()
		{
			// Only this method checks for null. ResetState and both Activate methods expect both
			// colliders to be assigned.
			if (redPickerCollider != null)
			{
				redPickerCollider.enabled = true;
			}
			if (blackPickerCollider != null)
			{
				blackPickerCollider.enabled = true;
			}
		}

		public override void ResetState()
		{
			redPickerCollider.enabled = true;
			blackPickerCollider.enabled = true;
		}

		public override void ActivateRed()
		{
			redPickerCollider.enabled = false;
			blackPickerCollider.enabled = false;
		}
		 
		public override void ActivateBlack()
		{
			redPickerCollider.enabled = false;
			blackPickerCollider.enabled = false;
		}
	}
}
