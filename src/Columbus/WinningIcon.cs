/*
 * Controls one grid cell's win overlay: an animated icon, a dark backing and a line frame, layered
 * by sorting order. Idle layering is 2/4 for backing/icon, a playing win uses 5/6 and a framed win
 * 11/12, and the frame methods move between these levels.
 */
namespace Columbus
{
    using UnityEngine;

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
        /// Starts a clip only if none is running; codes above 9 get the free-spin clip during free
        /// spins.
        /// </summary>
        public void PlayWinClip(int symbol, bool freespin)
        {
            if (!iconAnimationPlayer.Animate)
            {
                if (symbol > 9 && freespin)
                {
                    iconAnimationPlayer.TryPlayClip(symbol.ToString() + ":freespin:overlay");
                }
                else
                {
                    iconAnimationPlayer.TryPlayClip(symbol.ToString() + ":win:overlay");
                }
            }

            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
        }

        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }
        
        /// <summary>
        /// Plays the free-game clip and hides the static icon and its backing.
        /// </summary>
        public void PlayFreeGameClip(int symbol)
        {
            iconAnimationPlayer.TryPlayClip(symbol.ToString() + ":freegame");
            icon.enabled = false;
            blackBack.enabled = false;
        }

        public void ShowFrame(Sprite frame)
        {
            this.frameRenderer.sprite = frame;
            this.blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        /// <summary>
        /// Min drops framed 11/12 layering back to 5/6 but leaves idle 2/4 as it is.
        /// </summary>
        public void HideFrame()
        {
            this.frameRenderer.sprite = null;
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Full reset to idle: the animation stops and its sprite is cleared.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            this.blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
