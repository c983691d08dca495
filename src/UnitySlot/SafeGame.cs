/*
 * Sends a SafeBonusGame request with one handler for both callbacks, which raises the error, win
 * (with the bonus coefficient) or fail event depending on the game state.
 */
using System;
using UnityEngine;

namespace UnitySlot
{
    public class SafeGame : MonoBehaviour
    {
        /// <summary>
        /// The events start with empty handlers, so raising them needs no null check.
        /// </summary>
        public event Action<double> EventWin = score => { };
        public event Action EventFail = () => { };
        public event Action EventError = () => { };

        public void Select()
        {
            ServerHelper.SafeBonusGame(RequestHandler, RequestHandler, "safe");
        }

        private void RequestHandler()
        {
            if (GameState.CurrentGame.IsError)
            {
                EventError();
                return;
            }

            if (GameState.BonusGame.Score > 0)
            {
                EventWin(GameState.BonusGame.Coef);
            }
            else
            {
                EventFail();
            }
        }
    }
}
