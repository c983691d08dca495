using UnityEngine;

namespace JustJewels
{
    /// <summary>
    /// Overlay for a single reel position that highlights the symbol
    /// when it is part of a win.
    /// </summary>
    public class WinningIcon : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer frameRenderer;

        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;

        [SerializeField]
        private SpriteRenderer blackBack;

        [SerializeField]
        private SpriteRenderer icon;

        /// <summary>
        /// Plays the symbol's win overlay clip (unless an animation is already
        /// running) and brings the icon to the front.
        /// </summary>
        public void PlayWinClip(int symbol)
        {
            // An animation that is already running is not restarted; only the sorting order gets
            // raised.
            if (!this.iconAnimationPlayer.Animate)
            {
                string clipName = symbol + ":win:overlay";
                this.iconAnimationPlayer.TryPlayClip(clipName);
            }

            // These orders (5/6) place the icon above the resting orders that Hide sets (2/4) and
            // below the framed orders (11/12).
            this.blackBack.sortingOrder = 5;
            this.icon.sortingOrder = 6;
        }
        
        /// <summary>
        /// Show the winning icon.
        /// </summary>
        public void Show()
        {
            this.icon.enabled = true;
            this.blackBack.enabled = true;
        }
        
        /// <summary>
        /// Shows the given frame around the icon and raises the icon above it.
        /// </summary>
        public void ShowFrame(Sprite frame)
        {
            this.frameRenderer.sprite = frame;
            this.blackBack.sortingOrder = 11;
            this.icon.sortingOrder = 12;
        }

        public void HideFrame()
        {
            this.frameRenderer.sprite = null;
            // Mathf.Min drops framed orders back to 5/6 but leaves resting orders, which are
            // lower, unchanged.
            this.blackBack.sortingOrder = Mathf.Min(this.blackBack.sortingOrder, 5);
            this.icon.sortingOrder = Mathf.Min(this.icon.sortingOrder, 6);
        }

        /// <summary>
        /// Hides the win icon and resets its sorting order and animation.
        /// </summary>
        public void Hide()
        {
            this.HideFrame();
            this.blackBack.sortingOrder = 2;
            this.icon.sortingOrder = 4;
            this.iconAnimationPlayer.Animate = false;

            // The sprite is cleared so that the last animation frame does not stay on screen.
            this.iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
