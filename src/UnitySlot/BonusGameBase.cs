/*
 * Shared base for bonus games: it controls a set of colliders, decides when a bonus stage is over
 * from GameState.BonusGame, and wraps server requests so success callbacks receive the bonus
 * state.
 */
using UnityEngine;

namespace UnitySlot {
	public class BonusGameBase : MonoBehaviour, IBonusGame {
		[SerializeField]
		protected Collider[] colliders;
		
		[SerializeField]
		public string keyName = string.Empty;

		public virtual void Init ()
		{
			SetEnableColliders (false);
		}

		protected virtual bool BonusIsOver (bool secondStage = false)
		{
			// The first stage ends only when score and lives are both 0 and no door game is
			// pending; the second stage ends on a score of 0 alone.
			if (secondStage == false) {
				return (GameState.BonusGame.Score == 0 && GameState.BonusGame.Lives == 0 && GameState.BonusGame.StartDoorGame == false);
			} else {
				return (GameState.BonusGame.Score == 0);
			}
		}

		protected delegate void RequestDelegate (System.Action OnResponse, System.Action OnErrorResponse, string action);

		/// <summary>
		/// Both request helpers differ only in their default action. The success callback hands
		/// over GameState.BonusGame as read when the response arrives.
		/// </summary>
		protected void RequestSafeGameStep (RequestDelegate requestFunc, System.Action <BonusGameState> OnResponse, System.Action OnErrorResponse, string action = "safe")
		{
			requestFunc (() => {
				OnResponse (GameState.BonusGame);
			}, () => {
				OnErrorResponse ();
			}, action);
		}

		protected void RequestDoorGameStep (RequestDelegate requestFunc, System.Action <BonusGameState> OnResponse, System.Action OnErrorResponse, string action = "door")
		{
			requestFunc (() => {
				OnResponse (GameState.BonusGame);
			}, () => {
				OnErrorResponse ();
			}, action);
		}

		protected void SetEnableColliders (bool flag)
		{
			for (int i = 0; i < colliders.Length; i++) {
				// Null entries are skipped.
				if(colliders[i] != null){
					colliders[i].enabled = flag;
				}
			}
		}
	}
	
}
