/*
 * Plays a random idle bear animation 3 seconds after enable and every 7 seconds while enabled. A
 * win plays "Eating" and holds off idles for 9 seconds, and a bonus plays its start sound for 3
 * seconds.
 */
using UnityEngine;
using UnSlot = UnitySlot;

namespace SweetLife
{
	public class MainBearAnimator : MonoBehaviour {

		private Animator bear;
        private string[] bearIdleStates = new string[4] { "Scratch", "PullEar", "Yawn", "SwingLeg" };

		void Start()
		{
			// Set in Start; the first idle call comes 3 seconds after enable, so it runs after
			// this.
			bear = GetComponent <Animator>();
		}

		void OnEnable()
		{
            InvokeRepeating("ProcessIdle", 3, 7);
		}
        
		void OnDisable()
		{
			CancelInvoke ();
		}

        private void ProcessIdle()
        {
            int animNum = Random.Range(0, bearIdleStates.Length);
            bear.Play(bearIdleStates[animNum]);
        }

		void WinMessage()
		{
			CancelInvoke ("ProcessIdle");
			bear.Play ("Eating");
            InvokeRepeating("ProcessIdle", 3 + 6, 7);
		}

		void BonusMessage()
		{
			UnitySlot.SoundManager.Instance.Play ("main:bonus:start");
			Invoke ("StopBonusStartSound", 3);
		}

		void StopBonusStartSound()
		{
			UnitySlot.SoundManager.Instance.Stop ("main:bonus:start");
		}
	}
}
