/*
 * Plays the monkey's idle animations and its mushroom-placing animation on a bonus, optionally
 * driving a linked mushroom controller. Enabling resets the timer, state and sprite and shows the
 * animator object, and disabling hides it. Every 5 to 10 seconds, an idle monkey does a ground
 * kick, which also sets the mushroom to eating, or a tummy kick, with even odds.
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class MonkeyController : AniStateController
	{
		[SerializeField]
		AniStateController mushroomAniController;
		[SerializeField]
		Sprite defaultMonkeySprite;
		enum State
		{
			Unknown = -1,
			Idle = 0,
			GroundKick = 1,
			TummyKick = 2,
			PutsMushRoom = 3,
			Count
		};
		private float timer = 0;
		private float aniInterval = 5f;
		protected override void OnEnable()
		{			
			timer = 0;
			SetState ((int)State.Idle);
			animator.GetComponent<SpriteRenderer> ().sprite = defaultMonkeySprite;
			this.animator.gameObject.SetActive (true);
		}

		protected virtual void OnDisable()
		{			
			this.animator.gameObject.SetActive (false);
		}

		public void BonusMessage()
		{
			// Placement needs a first super game keyed "supergame" and a total bet at or above the
			// session LifeBet, otherwise nothing changes.
			if (GameState.CurrentGame.CurrentSuperGames.Count > 0 && GameState.CurrentGame.CurrentSuperGames[0].Keyword == "supergame" && GameState.CurrentGame.TotalBet >= Core.Server.SessionData.Instance.LifeBet) {
				this.SetState ((int)State.PutsMushRoom,(int)State.PutsMushRoom);
				// The mushroom controller is optional, and a null one is skipped.
				if (this.mushroomAniController!=null) {
					this.mushroomAniController.SetState ((int)MushroomController.MushroomState.Out, (int)MushroomController.MushroomState.Out);
				}
			}
		}

		void FixedUpdate()
		{
			timer += Time.deltaTime;
			if (timer < aniInterval) {
				return;
			}
			timer = 0;
			aniInterval = UnityEngine.Random.Range (5f, 10f);
			// The timer resets before this check, so a monkey not idle at that moment waits a full
			// new interval.
			if (CurState == 0) {
				var randState = UnityEngine.Random.Range (0, 100);
				if (randState < 50) {
					SetState ((int)State.GroundKick);
					if (this.mushroomAniController!=null) {
						this.mushroomAniController.SetState ((int)MushroomController.MushroomState.Eating);
					}
				} else {
					SetState ((int)State.TummyKick);
				}
			}
		}
	}
}
