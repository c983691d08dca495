using UnityEngine;

namespace LuckyLady
{
    /// <summary>
    /// Represent winning icon, play on screen win animation for it.
    /// </summary>
    public class WinningIcon : MonoBehaviour
    {
        // frame sprite renderer, where will show here win frame.
        [SerializeField]
        private SpriteRenderer frameRenderer;

        // animation player for win and freegame clips for icon
        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;

        // balck back renderer for entire icon
        [SerializeField]
        private SpriteRenderer blackBack;

        // icon renderer
        [SerializeField]
        private SpriteRenderer icon;

        // animation player start/hide clips for stars
        [SerializeField]
        private SlotAnimationPlayer starsAnimationPlayer;


        /// <summary>
        /// Play win (and freegame for some icons) clip for
        /// slot symbol.
        /// </summary>
		/// <param name="symbol">Symbol number.</param>
		/// <param name="freespin">in freespin</param>
        public void PlayWinClip(int symbol, bool freespin)
        {
            // A clip already running is left as it is, so repeated wins on a cell do not restart
            // it.
            if (!iconAnimationPlayer.Animate)
            {
                // Symbol 12 has its own overlay in free spins; other symbols keep their win clip.
                if (symbol == 12 && freespin)
                {
                    iconAnimationPlayer.TryPlayClip("12:freespin:overlay");
                }
                else
                {
                    iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
                }
            }

            // Raises the cell above idle icons (2/4) but below framed ones (11/12).
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }
        public void PlayScatterClip(bool freespin)
        {
            iconAnimationPlayer.TryPlayClip(freespin ? "13:freespin:overlay" : "scatter");

            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        /// <summary>
        /// Show icon.
        /// </summary>
        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        /// <summary>
        /// Play freegame clip for symbol.
        /// </summary>
        /// <param name="symbol">Symbol number.</param>
        public void PlayFreeGameClip(int symbol)
        {
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
            icon.enabled = false;
            blackBack.enabled = false;
        }

        /// <summary>
        /// Show win frame.
        /// </summary>
        /// <param name="frame">Frame sprite.</param>
        public void ShowFrame(Sprite frame)
        {
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        /// <summary>
        /// Hide win frame.
        /// </summary>
        public void HideFrame()
        {
            frameRenderer.sprite = null;
            // Drops a framed cell back to at most the win layer, keeping lower values as they are.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Hide entire icon.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;

            // Clears the last drawn frame, which would otherwise stay visible once animation
            // stops.
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }

        /// <summary>
        /// Play star show clip.
        /// </summary>
        public void ShowStar()
        {
            starsAnimationPlayer.Animate = false;
            starsAnimationPlayer.TryPlayClip("stars:show");
        }

        /// <summary>
        /// Play star hide clip.
        /// </summary>
        public void HideStar()
        {
            starsAnimationPlayer.Animate = false;
            starsAnimationPlayer.TryPlayClip("stars:hide");
        }

        public void StopStar()
        {
            starsAnimationPlayer.Animate = false;
            starsAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
