/*
 * Every 5 to 10 seconds, picks a random animation for the butterfly, but only while it rests left
 * (state 0) or right (state 4).
 */
using UnitySlot;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Monkey2
{
	public class ButterflyController : AniStateController
	{
		enum State
		{
			Unknown = -1,
			Idle1Left = 0,
			IdleLeft = 1,
			LeftFlyUpToDown = 2,
			FlyLeftRight = 3,
			Idle1Right = 4,
			FlyRightLeft = 5,
			IdleRight = 6,
			Count
		};

		private float timer = 0;
		private float aniInterval = 5f;
		void FixedUpdate()
		{
			timer += Time.deltaTime;
			if (timer < aniInterval) {
				return;
			}
			timer = 0;
			// The next wait is drawn after each trigger, so the first wait is 5 seconds and later
			// ones vary.
			aniInterval = UnityEngine.Random.Range (5f, 10f);
			if (CurState == 0) {//idle1Left - idle1Left, idle2Left, leftFlyUpToDown, flyLeftRight, idle1Right
				var randState = UnityEngine.Random.Range (0, 100);
				if (randState < 50) {
					SetState (1);
				} else if (randState < 35) {
					SetState (2);
				} else {
					SetState ((int)State.FlyLeftRight,4);
				}


			} else if (CurState == 4) {//idle1Right - idle1Right, idle2Right, flyRightLeft
				// Resting right, 70 of 100 rolls keep it there and the rest start the flight back
				// left.
				var randState = UnityEngine.Random.Range (0, 100);
				if (randState < 70) {
					SetState (4,4);
				} else {
					SetState (5);
				}
			}
		}
	}
}
