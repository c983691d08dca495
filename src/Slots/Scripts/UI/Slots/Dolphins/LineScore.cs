/*
 * Moves the win amount label half a unit above the target's local position, then sets its text and
 * frame sprite.
 */
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins
{
    public class LineScore : MonoBehaviour
    {
        [SerializeField]
        private UI2DSprite frameRenderer;

        [SerializeField]
        private UILabel label;

        public void Set(Sprite frame,string text,Transform target)
        {
            var position=target.localPosition;
            position.y+=0.5f;
            transform.localPosition=position;

            label.text=text;
            frameRenderer.sprite2D=frame;
        }
    }
}
