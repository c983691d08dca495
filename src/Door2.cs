/*
 * Runs a two-door chase stage. Enabling resets the fences, end screens, bandit animators and cut
 * scene, and swaps the bonus music for the superbonus track. SetDoor turns both bandits toward the
 * chosen side, locks both doors and requests the result through ServerHelper.DoorBonusGame. A
 * positive BonusGame.Score leads to Win, which adds the score to the info bar total; otherwise a
 * fence-and-arrest cut scene ends in Lose. The steps are chained with named Invoke delays, and
 * Ending reports the finish to the slot controller.
 */
using UnityEngine;

public class Door2 : MonoBehaviour {

    #region VIEW

	#region INSPECTOR
	[SerializeField]
	private UILabel WinWinLabel;
	[SerializeField]
	private UILabel LoseWinLabel;
	[SerializeField]
	private GameObject winEnd;
	[SerializeField]
	private GameObject loseEnd;
	[SerializeField]
	private Collider door1;
	[SerializeField]
	private Collider door2;
	[SerializeField]
	private GameObject fence1;
	[SerializeField]
	private GameObject fence2;
	[SerializeField]
	private Animator bandit1;
	[SerializeField]
	private Animator bandit2;
	[SerializeField]
	private Animator cutScene;

	#endregion


	void OnEnable(){
		winEnd.SetActive(false);
		loseEnd.SetActive(false);
		fence1.gameObject.SetActive(false);
		fence2.gameObject.SetActive(false);

		door1.enabled=true;
		door2.enabled=true;
		bandit1.gameObject.SetActive(true);
		// Clears the Win flag left from a previous round so the bandits start again in their idle
		// states.
		bandit1.SetBool("Win",false);
		bandit1.Play("Idle3");
		bandit2.gameObject.SetActive(true);
		bandit2.Play("Idle");
		bandit2.SetBool("Win",false);
		cutScene.gameObject.SetActive(false);
		UnitySlot.SoundManager.Instance.Stop("bonus:background");
		UnitySlot.SoundManager.Instance.Play("superbonus:background");
	}

	public void SetDoor(GameObject Door){
		UnitySlot.SoundManager.Instance.Play("Select");

		// Right is true only when the second door was picked, and both bandits receive the same
		// value.
		bandit1.SetBool("Right",Door==door2.gameObject);
		bandit2.SetBool("Right",Door==door2.gameObject);

		// Locks both doors so only one pick is made per round.
		door1.enabled=false;
		door2.enabled=false;
		ServerHelper.DoorBonusGame(()=>{
			bandit1.Play("Run");
			bandit2.Play("Run");
			// A score of zero or less counts as a loss.
			if(UnitySlot.GameState.BonusGame.Score>0){
				Invoke("Win",1.5f);
				bandit1.SetBool("Win",true);
				bandit2.SetBool("Win",true);
			}else{
				Invoke("StartCutScene",1f);
			}
		},()=>{
			// In the second callback, any pending timed steps are cancelled before the bonus is
			// ended.
			CancelInvoke();
			EndGame();
		}, "door2");
	}


	public void HideBandits(){
		bandit1.gameObject.SetActive(false);
		bandit2.gameObject.SetActive(false);
	}

	private void StartCutScene(){
		UnitySlot.SoundManager.Instance.Play("fence");
		fence1.gameObject.SetActive(true);
		fence2.gameObject.SetActive(true);

		cutScene.gameObject.SetActive(true);

		cutScene.Play("arest");

		// Counted from this call, the bandits vanish at 1.2s and the lose screen appears at 2.2s,
		// which is 3.2s after the result arrives.
		Invoke("HideBandits",1.2f);
		Invoke("Lose",2.2f);
	}

	private void Win(){
		// The score is added before the label is set, so the label shows the new total.
		CommonHelper.SlotMenuInfoBar.Win+=UnitySlot.GameState.BonusGame.Score;
		WinWinLabel.text=CommonHelper.SlotMenuInfoBar.Win.ToString();

        HideBandits();

        // The bandits are hidden at once; the win screen and reward sound follow 0.6s later.
        Invoke("ActivateWinEnd",0.6f);
	}

	private void ActivateWinEnd(){
		UnitySlot.SoundManager.Instance.Play("reward");

		winEnd.gameObject.SetActive(true);
	}

	private void Lose(){
		UnitySlot.SoundManager.Instance.Play("lose");
		LoseWinLabel.text=CommonHelper.SlotMenuInfoBar.Win.ToString();
		cutScene.gameObject.SetActive(false);
		loseEnd.gameObject.SetActive(true);
	}

    private void End()
    {
        UnitySlot.SoundManager.Instance.Stop("superbonus:background");
    }


	public void Ending()
	{
        EndGame();
    }

    private void EndGame()
    {
        CommonHelper.SlotController.BonusGameEnded();
    }


	#endregion
    #region  Sounds

    public void PlayPickSound()
    {
        UnitySlot.SoundManager.Instance.Play("pick");
    }

	public void PlayErrorSound()
	{
		UnitySlot.SoundManager.Instance.Play("error");
	}

    public void PlayDoneSound()
    {
        UnitySlot.SoundManager.Instance.Play("done");
    }

    public void PlayWinSound()
    {
        UnitySlot.SoundManager.Instance.Play("win");
    }


    #endregion
}
