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

        public void PlayWinClip(int symbol)
        {
            gameObject.SetActive(true);
            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }

            // Sorting orders 21 and 22 put the win icon above the reels; ShowFrame raises them to
            // 41 and 42.
            blackBack.sortingOrder = 21;
            icon.sortingOrder = 22;
        }

        public void PlayFreeGameClip(int symbol)
        {
            gameObject.SetActive(true);
            iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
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

            // Drops frame-level orders back to the win level, but leaves lower orders such as
            // those set by Hide untouched.
            blackBack.sortingOrder = Mathf.Min(blackBack.sortingOrder, 21);
            icon.sortingOrder = Mathf.Min(icon.sortingOrder, 22);
        }

        public void Hide()
        {
            HideFrame();
            multiplierRenderer.sprite = null;
            // Negative orders send the background and icon behind the reels.
            blackBack.sortingOrder = -8;
            icon.sortingOrder = -6;
            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;

            gameObject.SetActive(false);
        }
    }
}
