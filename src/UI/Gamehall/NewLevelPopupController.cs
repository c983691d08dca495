/*
 * Shows the reached level's icon, name and bonus and stages the top-bar balance: Start shows the
 * temporary balance minus the game's total win and the level bonus, and Close adds the bonus back,
 * e.g. 1500 − 200 − 300 shows 1000, then 1300.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

namespace UI.Gamehall
{
    public class NewLevelPopupController : BaseController
    {
        public List<Sprite> LevelsIcons;
        public UI2DSprite NewLevelIcon;
        public UILabel LevelName, BonusSum;
        public double FakeBalance;


        // Use this for initialization
        void Start() {
            FakeBalance = session.TempUserBalance - GameState.CurrentGame.TotalWinScore - session.UserData.Level.Bonus;
            TopBar.Instance.UpdateBalance(FakeBalance, false);
            session.IsLevelChanged = false;
            // Level 1 uses index 0, so LevelsIcons needs at least LevelNumber entries.
            NewLevelIcon.sprite2D = LevelsIcons[session.UserData.Level.LevelNumber - 1];
            LevelName.text = Localization.Get("const_level_" + session.UserData.Level.SysName).ToUpper();
            BonusSum.text = StringUtil.FormatMoney(session.UserData.Level.Bonus, true);
        }

        public void Close() {
            TopBar.Instance.UpdateBalance(FakeBalance + session.UserData.Level.Bonus, true);
            PopupManager.Close("NewLevel");
        }
	}
}
