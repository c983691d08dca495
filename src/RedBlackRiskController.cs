/*
 * Runs a red-or-black double-up round. The first choice in a round records the colour, sends the
 * server request and lights the picker; later choices do nothing until ResetState clears the flag.
 * When the base class calls ShowStepResult, the card shown is derived from the chosen colour and
 * the server's win flag, added to the history, and the result message sprite is set after
 * resultDelay. Awake fills the history with icons from the animator before any round starts.
 */
using UnityEngine;
using UnitySlot;

public class RedBlackRiskController : RiskController {

	[SerializeField]
	private RedBlackAnimatorBase animator;
    [SerializeField] 
    private float winDelay = 1f;
    [SerializeField] 
    private float loseDelay = 2f;
    [SerializeField] 
    private float resultDelay = 1.2f;

    [SerializeField]
    protected SpriteRenderer resultMessage;
    [SerializeField]
    private Sprite winMessage;
    [SerializeField]
    private Sprite loseMessage;

    protected bool red;
    protected bool choiceIsMade;
    
    [SerializeField]
    private RedBlackHistoryBase history;
    [SerializeField]
    private RedBlackPicker picker;

    private void Awake()
    {
        if (history != null)
        {
            // Fills every history slot up front; RedBlackHistory's animated Add removes the oldest
            // entry first and so depends on a filled list.
            int height = history.GetHeight();
            for (int i=0; i < height; ++i)
            {
                history.AddImmediately(animator.GetRandomIcon());
            }
        }
    }

    public virtual void RedChoice()
    {
        if (!choiceIsMade)
        {
            red = true;
            SendRequest(ServerHelper.DoubleRedBlackGameRequest);

            if (picker != null)
            {
                picker.ActivateRed();
            }
        }

        // Set outside the check, so repeated clicks before ResetState are no-ops.
        choiceIsMade = true;
    }

    public virtual void BlackChoice()
    {
        if (!choiceIsMade)
        {
            red = false;
            SendRequest(ServerHelper.DoubleRedBlackGameRequest);

            if (picker != null)
            {
                picker.ActivateBlack();
            }
        }

        choiceIsMade = true;
    }

    protected override float ShowStepResult()
    {
        if (resultMessage != null)
        {
            Invoke("SetResultMessage", resultDelay);
        }

        Sprite pendingSprite = null;
        // XOR gives the card colour: red chosen and won shows red, red chosen and lost shows
        // black; black chosen and won shows black, lost shows red.
        if (red ^ GameState.CurrentGame.IsDoubleWin)
        {
            pendingSprite = animator.BlackThrow();
        }
        else
        {
            pendingSprite = animator.RedThrow();
        }

        if (history != null)
        {
            history.Add(pendingSprite);
        }

        // The base coroutine waits this long before acting on the result.
        return GameState.CurrentGame.IsDoubleWin ? winDelay : loseDelay;
    }

    private void SetResultMessage()
    {
        if (GameState.CurrentGame.IsDoubleWin)
        {
            resultMessage.sprite = winMessage;
        }
        else
        {
            resultMessage.sprite = loseMessage;
        }
    }

    protected override void ResetState()
    {
        choiceIsMade = false;
        if (resultMessage != null)
        {
            resultMessage.sprite = null;
        }

        if (picker != null)
        {
            picker.ResetState();
        }
    }
}
