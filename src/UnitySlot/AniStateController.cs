/*
 * Drives an Animator's integer "state" parameter, optionally switching to a follow-up state after
 * a delay, and tracks the last state applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot {
	public class AniStateController : MonoBehaviour {
		[SerializeField]
		protected Animator	animator;
		[SerializeField]
		private	 int 		initState;
		private	 int		curState;

		public int CurState {
			get {
				return this.curState;
			}
		}

		/// <summary>
		/// OnEnable and Start both apply initState, so the first activation sets it twice.
		/// </summary>
		protected virtual void OnEnable() {
			this.SetState (this.initState);
		}
		protected virtual void Start() {
			this.SetState (this.initState);
		}

		/// <summary>
		/// SetState(2, 0, 0.5f) sets the animator to 2 at once and to 0 half a second later, and
		/// CurState keeps its old value until it becomes 0. With nextState -1, CurState becomes 2
		/// straight away, even without an animator.
		/// </summary>
		public void SetState(int state, int nextState = -1,	float nextStateAfterTime = 0.5f) {
			StartCoroutine (_SetState (state, nextState, nextStateAfterTime));
		}

		IEnumerator _SetState(int state, int nextState,
							  float nextStateAfterTime = 0.5f)
		{
			if (this.animator != null) {
				this.animator.SetInteger ("state", state);
			}
			if (nextState != -1) {
				yield return new WaitForSeconds (nextStateAfterTime);
				if (this.animator != null) {
					this.animator.SetInteger ("state", nextState);
				}
				this.curState = nextState;
			} else {
				this.curState = state;
			}
		}
	}
}
