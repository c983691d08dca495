/*
 * Shows one reel cell's win overlay: a clip, a frame, a multiplier sprite, and an icon and backing
 * whose sorting orders decide how far the cell stands out. The win and bottle clip methods set
 * these orders to 21 and 22, and ShowFrame sets them to 41 and 42. HideFrame drops them to the
 * clip level or, with no clip playing, to -8 and -6. Hide resets everything and deactivates the
 * object.
 */
using UnityEngine;

namespace SecretElixir
{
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
        [SerializeField]
        private SpriteRenderer multiplierRenderer;
        /// <summary>
        /// Set by the win and bottle clip methods and cleared only by Hide; PlayFreeGameClip leaves
        /// it unchanged.
        /// </summary>
        private bool clipPlaying;

        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            // A clip that is already running is kept rather than restarted.
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }

            blackBack.sortingOrder = 21;
            icon.sortingOrder = 22;
            clipPlaying = true;
        }

        public void PlayFreeGameClip(int symbol)
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
            // The free-game clip replaces the plain icon and backing, and Show turns them back on.
            icon.enabled = false;
            blackBack.enabled = false;
        }

        public void PlayBottleClip(int symbol)
        {
            gameObject.SetActive(true);
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":multiplier");
            }

            blackBack.sortingOrder = 21;
            icon.sortingOrder = 22;
            clipPlaying = true;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        public void ShowMultiplier(Sprite multiplier)
        {
            multiplierRenderer.sprite = multiplier;
        }

        public void ShowFrame(Sprite frame)
        {
            gameObject.SetActive(true);
            frameRenderer.sprite = frame;

            blackBack.sortingOrder = 41;
            icon.sortingOrder = 42;
        }

        public void HideFrame()
        {
            multiplierRenderer.sprite = null;
            frameRenderer.sprite = null;

            // Drops a framed cell back to the win level while a clip plays, else to the idle level.
            blackBack.sortingOrder = clipPlaying ? 21 : -8;
            icon.sortingOrder = clipPlaying ? 22 : -6;
        }

        public void Hide()
        {
            HideFrame();
            multiplierRenderer.sprite = null;
            blackBack.sortingOrder = -8;
            icon.sortingOrder = -6;
            clipPlaying = false;
            iconAnimationPlayer.Animate = false;
            // Clears the player's own sprite, so no frame of the last clip stays visible.
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;

            gameObject.SetActive(false);
        }
    }
}
