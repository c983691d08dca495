/*
 * Runs the two-choice super bonus. The player picks left or right, the door request decides the
 * outcome, and a frog or crocodile appears on the chosen side. Before a pick the two lights
 * alternate every 0.7 s; a pick cancels the blinking and lights its side, and Select reads which
 * light is on to choose the renderer to change. A win adds the coefficient to the info box and
 * resets for another pick, up to ten rounds. A loss, or the tenth win, pays out through the info
 * box and ends the bonus game.
 */
using UnityEngine;
using System.Collections;
using UnitySlot;
using static CommonHelper;

namespace FairyLand2
{
	public class SuperBonusController : MonoBehaviour
	{
	    [SerializeField]
	    private Collider rightCollider;
	    [SerializeField]
	    private Collider leftCollider;

	    [SerializeField]
	    private SpriteRenderer rightRenderer;
	    [SerializeField]
	    private SpriteRenderer leftRenderer;
	    [SerializeField]
	    private Sprite eyesSprite;
	    [SerializeField]
	    private Sprite frogSprite;
        [SerializeField]
        private Sprite crocSprite;

	    [SerializeField]
	    private GameObject rightLight;
	    [SerializeField]
	    private GameObject rightLightRay;

	    [SerializeField]
	    private GameObject leftLight;
	    [SerializeField]
	    private GameObject leftLightRay;

		[SerializeField]
		private InfoBoxBonus infoBoxBonus;

	    [SerializeField]
	    private UILabel winLabel;
	    [SerializeField]
	    private GameObject winObject;

	    [SerializeField]
	    private GameObject findFrog;
		[SerializeField] 
		private GameObject win;
		[SerializeField] 
		private GameObject lose;

        /// <summary>
        /// Picks made since enable; a win on the tenth goes to EndBonus instead of another round.
        /// </summary>
        private int round;

		void OnEnable()
        {
            Reset();
            round = 0;
            SoundManager.Instance.Play("superbonus:background");
        }

        void Reset()
		{
			rightCollider.enabled = true;
            leftCollider.enabled = true;
            rightRenderer.sprite = eyesSprite;
            leftRenderer.sprite = eyesSprite;

            rightLightRay.SetActive(false);
            leftLightRay.SetActive(false);

            rightLight.SetActive(false);
			leftLight.SetActive(false);
            winObject.SetActive(false);

			win.SetActive(false);
            lose.SetActive(false);
            findFrog.SetActive(true);
            Invoke("Blink", 0.7f);
		}

        void Blink()
		{			
			rightLight.SetActive(!rightLight.activeSelf);
			// Left is set from right's new state, so the two lights alternate rather than blink
			// together.
			leftLight.SetActive(!rightLight.activeSelf);
			Invoke("Blink", 0.7f);
		}

		public void SelectRight()
		{
			CancelInvoke("Blink");
            rightLight.SetActive(true);
            leftLight.SetActive(false);
			Select();
		}
		public void SelectLeft()
		{
			CancelInvoke("Blink");
            rightLight.SetActive(false);
            leftLight.SetActive(true);            
            Select();
		}

		public void Select()
		{			
            round++;

            findFrog.SetActive(false);
		    // Both colliders stay off until the response arrives, so only one pick per round
		    // reaches the server.
		    rightCollider.enabled = false;
		    leftCollider.enabled = false;
			ServerHelper.DoorBonusGame(()=>
			{				
                leftLightRay.SetActive(true);
                rightLightRay.SetActive(true);
			    // The chosen side is read from the lights, so SelectRight and SelectLeft must set
			    // them before calling Select.
			    SpriteRenderer crocRender = leftRenderer;
			    if (rightLight.activeSelf)
			        crocRender = rightRenderer;
				if (GameState.BonusGame.Score != 0)
				{
				    crocRender.sprite = frogSprite;
					winObject.SetActive(true);
                    winLabel.text = GameState.BonusGame.Coef.ToString();                    
                    SoundManager.Instance.Play("superbonus:win");
					win.SetActive(true);
					infoBoxBonus.Add(GameState.BonusGame.Coef);
                    if (round < 10)
                        StartCoroutine(NextStep());
                    else
                        StartCoroutine(EndBonus());
				}
				else
				{
                    crocRender.sprite = crocSprite;
                    SoundManager.Instance.Play("superbonus:die");                    
                    lose.SetActive(true);
                    StartCoroutine(EndBonus());
				}				
			}, () => { BreakBonus(); }, "door");
		}

		IEnumerator NextStep()
		{
			yield return new WaitForSeconds(1);
			Reset();
		}

		IEnumerator EndBonus()
		{
			yield return new WaitForSeconds(1.5f);
			infoBoxBonus.WinApply();
			StartCoroutine(infoBoxBonus.EndCoroutine(BreakBonus));
		}

		/// <summary>
		/// End path for the final payout and for a failed request: stops the music, coroutines and
		/// invokes, then returns control to the slot controller.
		/// </summary>
		void BreakBonus()
		{
            SoundManager.Instance.Stop("superbonus:background");
            StopAllCoroutines();
			CancelInvoke();
			CommonHelper.SlotController.BonusGameEnded();
		}
	}
}
