/*
 * On Awake, hides every assigned bonus game. On each enable, it reads the keyword of the first
 * current super game from GameState. It then activates the bonus whose keyName matches,
 * deactivates the others and calls Init on the match.
 */
using UnityEngine;

namespace UnitySlot
{
    public class MainBonusController : MonoBehaviour
    {
        [SerializeField]
        private BonusGameBase[] superGames;

        void Awake()
        {
            for (int i = 0; i < superGames.Length; i++)
            {
                if (superGames[i] != null)
                {
                    superGames[i].gameObject.SetActive(false);
                }
            }
        }

        void OnEnable()
        {
            // Only the first entry of CurrentSuperGames is used.
            var isCurrentSuperGameExists = GameState.CurrentGame.CurrentSuperGames.Count > 0;
            var keyword = isCurrentSuperGameExists
                ? GameState.CurrentGame.CurrentSuperGames[0].Keyword
                : string.Empty;
            // With no super games or a null keyword, every bonus game keeps its current active
            // state.
            if (keyword == null || !isCurrentSuperGameExists)
            {
                return;
            }

            StartGame(keyword);
        }

        private void StartGame(string name)
        {
            LogUtil.D("StartGame - " + name);
            // If several entries share the name, all are activated but only the last is
            // initialized. If none match, all are deactivated and none is initialized.
            int activeIndex = -1;
            for (int i = 0; i < superGames.Length; i++)
            {
                bool bActive = false;

                if (superGames[i] != null)
                {
                    bActive = superGames[i].keyName == name;
                    superGames[i].gameObject.SetActive(bActive);
                }
                
                if (bActive)
                {
                    activeIndex = i;
                }
            }

            if (activeIndex != -1)
            {
                superGames[activeIndex].Init();
            }
        }
    }
}
