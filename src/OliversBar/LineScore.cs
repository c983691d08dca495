/*
 * Places a score badge half a unit above the target's local position, then sets its text and frame
 * sprite.
 */
using UnitySlot;
using UnityEngine;

namespace OliversBar
{
	public class LineScore : MonoBehaviour
	{
		[SerializeField]
		UI2DSprite frameRenderer;

		[SerializeField]
		UILabel label;

		public void Set(Sprite frame, string text,Transform target)
		{
			var pos = target.localPosition;
			pos.y += 0.5f;
			this.transform.localPosition = pos;
			label.text = text;
			frameRenderer.sprite2D = frame;
		}

}
}
