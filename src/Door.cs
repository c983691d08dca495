/*
 * Runs a pick-a-key vault bonus round. Enabling resets the vault, the animators, the end screens
 * and the three key colliders. A key pick locks input and asks ServerHelper.DoorBonusGame for the
 * outcome. On a winning result, timed Invoke calls open the vault, award the medal and
 * coefficient, and then show the win screen; otherwise a lose screen follows. StartDoor2 hands
 * over to the Door2 stage, and Ending reports the finished bonus to the slot controller. The
 * round's data comes from UnitySlot.GameState.BonusGame, and the running total is the info bar's
 * Win value.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	#region VIEW

	#region INSPECTOR
	[SerializeField]
	private UILabel WinWinLabel;
	[SerializeField]
	private UILabel LoseWinLabel;
	[SerializeField]
	private GameObject medal;
	[SerializeField]
	private UILabel coef;
	[SerializeField]
	private GameObject WinEnd;
	[SerializeField]
	private GameObject LoseEnd;

    [SerializeField]
    private Collider Key1Collider;
    [SerializeField]
    private Collider Key2Collider;
    [SerializeField]
    private Collider Key3Collider;


	[SerializeField]
	private GameObject Vault;
	[SerializeField]
	private Animator VaultAnimated;
	[SerializeField]
	private Animator Keyboard;
	[SerializeField]
	private Animator Wheel;

	[SerializeField]
	private Door2 Bonus3;
	#endregion

	void OnEnable(){
		medal.SetActive(false);
		VaultAnimated.gameObject.SetActive(false);
		Vault.SetActive(true);
		Keyboard.Play("Reset");
		Wheel.Play("Reset");

		WinEnd.SetActive(false);
		LoseEnd.SetActive(false);

        // Makes every key clickable and visible again, undoing the lockout SetKey applied in a
        // previous round.
        Key1Collider.enabled = true;
        Key1Collider.gameObject.SetActive(true);
        Key2Collider.enabled = true;
        Key2Collider.gameObject.SetActive(true);
        Key3Collider.enabled = true;
        Key3Collider.gameObject.SetActive(true);
    }

    private void SetMedal()
    {
        medal.SetActive(true);
		coef.text = UnitySlot.GameState.BonusGame.Coef.ToString();
		PlayRewardSound();
		// Adds this round's score to the running total, which Win displays one second later.
		CommonHelper.SlotMenuInfoBar.Win+=UnitySlot.GameState.BonusGame.Score;
    }

	public void SetKey(GameObject Key){
		UnitySlot.SoundManager.Instance.Play("select");

		// Disabling all three colliders first stops a second pick while the server request is
		// pending.
		Key1Collider.enabled = false;
		Key2Collider.enabled = false;
		Key3Collider.enabled = false;

		// Only the chosen key stays visible; the other two are hidden.
		Key1Collider.gameObject.SetActive(Key1Collider.gameObject==Key);
		Key2Collider.gameObject.SetActive(Key2Collider.gameObject==Key);
		Key3Collider.gameObject.SetActive(Key3Collider.gameObject==Key);
		ServerHelper.DoorBonusGame(()=>{
			if(UnitySlot.GameState.BonusGame.StartDoorGame){
				Wheel.Play("Wheel");
				Keyboard.Play("Win");
				// Invoke finds methods by name, so renaming Open, SetMedal or Win silently stops
				// these steps. The order at 1s, 2s and 3s matters: SetMedal adds the score before
				// Win reads the total.
				Invoke("Open",1f);
				Invoke("SetMedal",2f);
				Invoke("Win",3f);	
			}else{
				Wheel.Play("Wheel");
				Keyboard.Play("Lose");
				Invoke("End",2f);
			}	
		},()=>{
            // In the second callback, pending timed steps are cancelled before the bonus is ended.
            CancelInvoke();
            EndGame();
        }, "door");
    }

	private void Open()
	{
		Vault.SetActive(false);
		VaultAnimated.gameObject.SetActive(true);
		VaultAnimated.Play("Open");
    }

    /// <summary>
    /// Switches to the second stage; Door2's OnEnable then resets that stage.
    /// </summary>
    public void StartDoor2(){
		gameObject.SetActive(false);
		Bonus3.gameObject.SetActive(true);
	}

	private void Win(){
		WinWinLabel.text=CommonHelper.SlotMenuInfoBar.Win.ToString();
		medal.SetActive(false);
		WinEnd.SetActive(true);
	}
	private void End(){
		LoseWinLabel.text=CommonHelper.SlotMenuInfoBar.Win.ToString();

		LoseEnd.SetActive(true);

		UnitySlot.SoundManager.Instance.Play("lose");
		UnitySlot.SoundManager.Instance.Stop("bonus:background");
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
    public void PlayRewardSound()
    {
        UnitySlot.SoundManager.Instance.Play("reward");
	}

	#endregion
}
