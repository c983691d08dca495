/*
 * One overlay per reel cell that raises its icon through three layers by sortingOrder: base (2/4),
 * win (5/6) and framed (11/12).
 */
using UnityEngine;

namespace Bananas 
{
    public class WinningIcon : MonoBehaviour {
        [SerializeField]
        private SpriteRenderer frameRenderer;

        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;

        [SerializeField]
        private SpriteRenderer blackBack;

        [SerializeField]
        private SpriteRenderer icon;

        /// <summary>
        /// Starts the clip named "&lt;symbol&gt;:win:overlay" only if no animation is already
        /// running, then raises the icon to the win layer.
        /// </summary>
        public void PlayWinClip(int symbol)
        {
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }

            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        public void ShowFrame(Sprite frame)
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        /// <summary>
        /// Min brings a framed icon (11/12) down to the win layer (5/6) and leaves the base and win
        /// layers as they are.
        /// </summary>
        public void HideFrame()
        {
            frameRenderer.sprite = null;
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Goes back to the base layer and stops the animation, clearing its sprite.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;

            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
