/*
 * Shows the step count each frame on an optional label and sprite number, and ends the risk game
 * past the step limit.
 */
using UnityEngine;
using UnitySlot;

public class RiskStepController : MonoBehaviour
{
	public UILabel label;
    public SpriteNumber value;

    public int step;
    public int MaxDoublesCount = MAX_DOUBLES_COUNT;

    public static int MAX_DOUBLES_COUNT = 5;

	protected virtual void Update()
	{
		if (label != null)
		{
			label.text = step.ToString();
		}

        if (value != null)
        {
            value.Value = step;
        }
	}

	protected virtual void DoubleNextStepMessage()
	{
        // With the default limit of 5, reaching step 6 ends the game.
        if (step == MaxDoublesCount + 1)
        {
            CommonHelper.SlotController.RiskGameEnded();
        }
    }
}
