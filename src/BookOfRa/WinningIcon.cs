/*
 * Controls one reel cell's overlay: a clip player over an icon and a dark backing, plus a frame
 * sprite for line highlights. Sorting orders mark its state: 2/4 at rest, 5/6 while a clip plays,
 * and 11/12 when framed. Play methods activate the object, and Hide resets and deactivates it.
 */
using UnityEngine;

namespace BookOfRa
{
    /// <summary>
    /// Represents winning item in Book Of Ra's reels
    /// </summary>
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
        /// Set by the win and tunnel clips and cleared by Hide; HideFrame reads it to pick its
        /// sorting order.
        /// </summary>
        private bool clipPlaying;

        /// <summary>
        /// Skips starting the clip while iconAnimationPlayer.Animate is set.
        /// </summary>
        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            if(!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
            clipPlaying = true;
        }

        public void PlayTunnelClip()
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip("tunnel");
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
            clipPlaying = true;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        /// <summary>
        /// Plays the free-game clip with the icon and backing renderers off; Show turns them back
        /// on.
        /// </summary>
        public void PlayFreeGameClip(int symbol)
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");

            icon.enabled = false;
            blackBack.enabled = false;
        }

        public void ShowFrame(Sprite frame)
        {
            gameObject.SetActive(true);
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }
        public void HideFrame()
        {
            frameRenderer.sprite = null;
            // Drops a framed cell back to win order while a clip plays, else to rest order 2/4.
            blackBack.sortingOrder = clipPlaying ? 5 : 2;
            icon.sortingOrder = clipPlaying ? 6 : 4;
        }

        /// <summary>
        /// Full reset: rest sorting, clip stopped, player sprite cleared and the object
        /// deactivated.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            clipPlaying = false;
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
