/*
 * Drives the overlay of a single grid cell: its frame sprite, symbol clips, boat and swim
 * animators, and chest score label. Sorting orders place the cell's back and icon on one of three
 * layers: 11 and 12 while framed, 5 and 6 while a win clip plays, and 2 and 4 when idle.
 * clipPlaying remembers a started win clip, so HideFrame drops the cell back to the clip layer
 * rather than to idle. Only Hide clears that flag and stops the animation player.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;

namespace Sharky
{
    /// <summary>
    /// Winning icon.
    /// </summary>
    public class WinningIcon : MonoBehaviour
    {
        #region Inspector variables

        /// <summary>
        /// The frame renderer.
        /// </summary>
        [SerializeField]
        private SpriteRenderer frameRenderer;

        /// <summary>
        /// The icon animation player.
        /// </summary>
        [SerializeField]
        private SlotAnimationPlayer iconAnimationPlayer;

        /// <summary>
        /// The black back.
        /// </summary>
        [SerializeField]
        private SpriteRenderer blackBack;

        /// <summary>
        /// The icon.
        /// </summary>
        [SerializeField]
        private SpriteRenderer icon;

        /// <summary>
        /// The swim.
        /// </summary>
        [SerializeField]
        private Animator swim;

        /// <summary>
        /// The boat.
        /// </summary>
        [SerializeField]
        private Animator boat;

        /// <summary>
        /// Shown over a chest with the payout it gave.
        /// </summary>
        [SerializeField]
        private UILabel chestScore;

        #endregion Inspector variables

        /// <summary>
        /// Set by PlayWinClip and cleared only by Hide; it decides which layer HideFrame returns
        /// to.
        /// </summary>
        private bool clipPlaying;

        public void ShowChestScore(double score)
        {
            chestScore.text = score.FormatMoney(false);
            chestScore.enabled = true;
        }

        public void HideChestScore()
        {
            chestScore.enabled = false;
        }

        public void PlayMoveBoat()
        {
            // Boat visibility is driven only through animator states: boat_rowing here, and
            // boat_sitting, boat_hiden and boat_empty below.
            boat.Play("boat_rowing");
        }

        public void PlaySharky()
        {
            iconAnimationPlayer.TryPlayClip("sharky");
        }

        public void PlayRower()
        {
            iconAnimationPlayer.TryPlayClip("rower");
        }

        public void PlayChest()
        {
            // Clearing Animate also matters to PlayWinClip, which starts an overlay clip only
            // while Animate is false.
            iconAnimationPlayer.Animate = false;
            SoundManager.Instance.Play("freespin:chest");
            iconAnimationPlayer.TryPlayClip("chest");
        }

        public void PlayShowBoat()
        {
            iconAnimationPlayer.TryPlayClip("boat");
        }

        public void ShowIsland()
        {
            iconAnimationPlayer.TryPlayClip("island");
        }

        public void ShowBoat()
        {
            boat.Play("boat_sitting");
        }

        public void HideBoat()
        {
            boat.Play("boat_hiden");
        }

        public void SetBoatEmpty()
        {
            boat.Play("boat_empty");
        }

        public void ClearSwim()
        {
            swim.Play("sw_clear");
        }

        public void PlaySwim(int up, int right)
        {
            // The swim runs as this cell's own coroutine, which also stops the swim sound.
            StartCoroutine(Swim(up, right));
        }

        private IEnumerator Swim(int up, int right)
        {
            // Builds the animator state name from the signs of up and right: up 1 and right -1
            // give sw_up_left, and up 0 and right 1 give sw_right.
            string dir = "sw";
            string dirRevert = "sw";

            if (up != 0)
            {
                if (up > 0)
                {
                    dir += "_up";
                    dirRevert += "_down";
                }
                else
                {
                    dir += "_down";
                    dirRevert += "_up";
                }
            }

            if (right != 0)
            {
                if (right > 0)
                {
                    dir += "_right";
                    dirRevert += "_left";
                }
                else
                {
                    dir += "_left";
                    dirRevert += "_right";
                }
            }

            SoundManager.Instance.Play("freespin:swim");
            swim.Play(dir);
            // The swim sound stops after 1.7 seconds; callers wait two seconds before clearing the
            // swim.
            yield return new WaitForSeconds(1.7f);
            SoundManager.Instance.Stop("freespin:swim");
        }

        /// <summary>
        /// Plaies the win clip.
        /// </summary>
        /// <param name="symbol">Symbol.</param>
        public void PlayWinClip(int symbol)
        {
            // Activates the cell and starts the symbol's overlay clip (symbol 7 plays
            // 7:win:overlay), unless the player is already animating.
            gameObject.SetActive(true);

            if (!iconAnimationPlayer.Animate)
            {
                iconAnimationPlayer.TryPlayClip(symbol + ":win:overlay");
            }

            // Win-clip layer; ShowFrame raises the cell further while a frame is shown.
            blackBack.sortingOrder = 5;
            icon.sortingOrder = 6;
            clipPlaying = true;
        }

        /// <summary>
        /// Show this instance.
        /// </summary>
        public void Show()
        {
            icon.enabled = true;
            blackBack.enabled = true;
        }

        /// <summary>
        /// Shows the frame.
        /// </summary>
        /// <param name="frame">Frame.</param>
        public void ShowFrame(Sprite frame)
        {
            gameObject.SetActive(true);

            frameRenderer.sprite = frame;

            // Framed cells go to the top layer, above cells that only play a clip.
            blackBack.sortingOrder = 11;
            icon.sortingOrder = 12;
        }

        /// <summary>
        /// Hides the frame.
        /// </summary>
        public void HideFrame()
        {
            frameRenderer.sprite = null;

            // Falls back to the win-clip layer if a clip was started, otherwise to idle.
            blackBack.sortingOrder = clipPlaying ? 5 : 2;
            icon.sortingOrder = clipPlaying ? 6 : 4;
        }


        /// <summary>
        /// Hide this instance.
        /// </summary>
        public void Hide()
        {
            HideFrame();

            // Forces the idle layer and forgets the clip, then stops the animation player and
            // blanks its sprite.
            blackBack.sortingOrder = 2;
            icon.sortingOrder = 4;
            clipPlaying = false;


            iconAnimationPlayer.Animate = false;
            iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        }
    }
}
