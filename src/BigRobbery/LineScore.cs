/*
 * Places a score label with a frame sprite 0.6 units above the target's local position, so a
 * target at y=1 puts the label at y=1.6.
 */
using UnityEngine;

namespace BigRobbery
{
	public class LineScore : MonoBehaviour 
	{
		[SerializeField] UI2DSprite frameRenderer;
		[SerializeField] UILabel label;
			
		public void Set(Sprite frame, string text, Transform target)
		{
			Vector3 p = target.localPosition;
			p.y += 0.6f;
			transform.localPosition = p;
			label.text = text;
			frameRenderer.sprite2D = frame;
		}
	}
}
