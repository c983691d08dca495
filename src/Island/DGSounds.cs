/*
 * Plays the risk win or lose sound when the DoubleGame in the parent raises its win or fail event.
 */
using UnityEngine;
using UnitySlot;

namespace Island
{
	public class DGSounds : MonoBehaviour
	{
		private DoubleGame DoubleGame;

		void Awake()
		{
			DoubleGame = GetComponentInParent<DoubleGame>();
			DoubleGame.EventWin += OnWin;
			DoubleGame.EventFail += OnFail;
		}

		void OnDestroy()
		{
			DoubleGame.EventWin -= OnWin;
			DoubleGame.EventFail -= OnFail;
		}

		public void OnWin()
		{
			SoundManager.Instance.Play("risk:win");
		}

		void OnFail()
		{
			SoundManager.Instance.Play("risk:lose");
		}
	}
}
