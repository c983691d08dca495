/*
 * Controls one reel cell's win overlay through its sorting orders: 2/4 when hidden, 5/6 while its
 * win clip plays, 11/12 while framed, so a framed cell draws above merely animated ones.
 */
using UnityEngine;
using UnitySlot;

namespace OliversBar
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

        /// <summary>
        /// Activates the overlay and starts the clip named after the symbol, for example
        /// "7:win:overlay", unless a clip is already playing.
        /// </summary>
        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol.ToString() + ":win:overlay");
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
            gameObject.SetActive(true);
            frameRenderer.sprite = frame;
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        /// <summary>
        /// Removes the frame and drops the orders to at most 5/6. A framed cell at 11/12 goes back
        /// to 5/6, while a hidden one at 2/4 stays there.
        /// </summary>
        public void HideFrame()
        {
            frameRenderer.sprite = null;
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 5);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 6);
        }

        /// <summary>
        /// Full hide: resets the orders to 2/4, stops the animation, clears its sprite and
        /// deactivates the object, so PlayWinClip or ShowFrame must reactivate it.
        /// </summary>
        public void Hide()
        {
            HideFrame();
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;

            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
