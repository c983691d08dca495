/*
 * Chooses which bonus scene to show when enabled: every root whose name equals the keyword of the
 * first current super game is activated and all other roots are deactivated. With no super games
 * it leaves the roots untouched. EndBonus passes the end of the bonus on to the slot controller.
 */
using System;
using UnitySlot;
using UnityEngine;

namespace Pirate
{
    public class BonusChanger : MonoBehaviour
    {

        [Serializable]
        private class BonusRoot
        {
            public GameObject bonusRoot;
            public string bonusName = string.Empty;
        }

        [SerializeField]
        private BonusRoot[] bonuses;

        void OnEnable()
        {
            if (GameState.CurrentGame.CurrentSuperGames.Count == 0)
            {
                return;
            }
            string bonusName = GameState.CurrentGame.CurrentSuperGames[0].Keyword;
            foreach (var bonus in bonuses)
            {
                if (bonus.bonusName == bonusName)
                {
                    bonus.bonusRoot.SetActive(true);
                }
                else
                {
                    bonus.bonusRoot.SetActive(false);
                }
            }
        }

        public void EndBonus()
        {
            CommonHelper.SlotController.BonusGameEnded();
        }
    }
}
