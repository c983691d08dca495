/*
 * Shows the one stateObjects entry that matches the current state: idle on enable and spin start,
 * and the win-line box, filled with the line number and amount, on a win.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Resident
{
    public class ReelsInfoBoxController : MonoBehaviour
    {
        /// <summary>
        /// Idle (0) and WinLine (1) index stateObjects directly; Unknown (-1) would match no entry.
        /// </summary>
        private enum State
        {
            Unknown = -1,
            Idle,
            WinLine,
            Count
        }

        [SerializeField]
        private GameObject[] stateObjects;
        public UILabel LineNumberLabel;
        public UILabel LineScoreLabel;
        public static bool AfterBonusBoxesFlag = false;
        private State prevState;

        void OnEnable()
        {
            SetState(State.Idle);
        }

        void Start()
        {
            SetState(State.Idle);
        }

        void OnDisable()
        {
        }

        public void SpinStartMessage()
        {
            SetState(State.Idle);
        }

        public void ShowWinLinesCompletedMessage()
        {
        }

        public void BonusMessage()
        {
            // Needs at least one current super game, because it reads index 0 without checking.
            if (GameState.CurrentGame.CurrentSuperGames[0].Keyword == "supergame")
            {
                SoundManager.Instance.Play("main:win:freegame");
            }
        }

        public void WinMessage(WMWinInfo info)
        {
            SetState(State.WinLine);
            LineNumberLabel.text = info.line.ToString();
            LineScoreLabel.text = StringUtil.FormatMoney(info.amount);
        }

        void SetState(State state)
        {
            for (int i = 0; i < stateObjects.Length; i++)
            {
                stateObjects[i].SetActive(i == (int) state);
            }

            // prevState is kept only for the debug log.
            prevState = state;
            LogUtil.D("[ReelsInfoBoxController] current state => " + prevState);
        }
    }
}
