/*
 * Base for double-up screens. A subclass sends a request through SendRequest, and the response
 * callback broadcasts a win or lose message, updates the info bar's win amount, sets the slot
 * controller's wait flag and starts AnimationSeries. That coroutine waits for the delay that the
 * subclass's result display returns. On a loss or error it clears the game and returns to the main
 * game; on a win it resets the subclass, advances RiskStep, broadcasts DoubleNextStepMessage and
 * clears the wait flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public abstract class RiskController : MonoBehaviour {

		public RiskStepController stepController;
		public GameObject mainGameContainer;
		public GameObject doubleGameContainer;

    private double lastScore;

    private SlotController _sc;
    /// <summary>
    /// Found by tag and cached; if no tagged object exists it stays null and the search repeats on
    /// every access.
    /// </summary>
    protected SlotController slotController
    {
		get{
			if (_sc == null) {
				GameObject g = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
				if (g != null) {
					_sc = g.GetComponent<SlotController>();
				}
			}
			return _sc;
		}
    }

    /// <summary>
    /// A request takes a callback to run once the server has responded.
    /// </summary>
    protected delegate void RequestDelegate(Action responseHandler);

    protected abstract float ShowStepResult();
    protected virtual void PrepareNextStep(){}
    protected abstract void ResetState();

    public virtual void InitScene()
    {
        ResetState();

        lastScore = GameState.CurrentGame.TotalWinScore;
    }

	void OnEnable(){
		// Enabling the screen starts the step counter at 1 and tells listeners a new step has
		// begun.
		if (slotController != null) {
			slotController.RiskStep = 1;
			if (stepController != null)
			{
				stepController.step = slotController.RiskStep;
			}

			slotController.gameObject.BroadcastMessage ("DoubleNextStepMessage", SendMessageOptions.DontRequireReceiver);
		}
	}

    private IEnumerator AnimationSeries()
    {
        if (GameState.CurrentGame.IsError)
        {
            GameState.CurrentGame.Clear();
            ReturnToMainGame();
            yield break;
        }

        yield return new WaitForSeconds(ShowStepResult());

        if (!GameState.CurrentGame.IsDoubleWin)
        {
            GameState.CurrentGame.Clear();
            ReturnToMainGame();
        }
        else
        {
            yield return new WaitForSeconds(0.15f);

            ResetState();

            PrepareNextStep();

            slotController.RiskStep++;
            if (stepController != null)
            {
                stepController.step = slotController.RiskStep;
            }

            slotController.gameObject.BroadcastMessage("DoubleNextStepMessage", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(0.5f);
            slotController.RiskWait(false);
        }
    }

    private void UpdateInfoBar()
    {
        GameObject containerObj = GameObject.FindGameObjectWithTag("InfoBarSlotMenu");
        SlotMenuInfoBar container = containerObj.GetComponent<SlotMenuInfoBar>();
        container.Win  = GameState.CurrentGame.TotalWinScore;
    }

    protected void SendRequest(RequestDelegate request)
    {
        request((() =>
        {
            // A response that arrives after this object was deactivated is logged and ignored, so
            // nothing acts on a closed screen.
            if (!gameObject.activeSelf)
            {
                LogUtil.W(this, "Response after the risk screen closed; dropped");
                return;
            }
            
            if (GameState.CurrentGame.IsDoubleWin)
            {
                slotController.gameObject.BroadcastMessage("DoubleWinMessage", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                slotController.gameObject.BroadcastMessage("DoubleLoseMessage", SendMessageOptions.DontRequireReceiver);
            }
            UpdateInfoBar();
            slotController.RiskWait(true);

            LogUtil.D ("[RiskController] lastScore => " + lastScore);
            StartCoroutine(AnimationSeries());
        }));
    }

    private void ReturnToMainGame()
    {
        ResetState();
        slotController.RiskGameEnded();
    }
}
