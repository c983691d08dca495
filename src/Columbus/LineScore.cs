/*
 * Moves this label half a unit above the target's local position, using those coordinates
 * directly, then sets its text and frame sprite.
 */
namespace Columbus
{
    using UnityEngine;

    public class LineScore : MonoBehaviour
    {
        [SerializeField]
        private UI2DSprite frameRenderer;
    
        [SerializeField]
        private UILabel label;
    
        public void Set(Sprite frame, string text, Transform target)
        {
            var pos = target.localPosition;
            pos.y += 0.5f;
            transform.localPosition = pos;
            label.text = text;
            frameRenderer.sprite2D = frame;
        }
    }
}
