using UnityEngine;

/// <summary>
/// Controller for the risk step in Haunter.
/// (Displays the numbers on the floor at the bottom.)
/// </summary>
public class HaunterRiskStepController : RiskStepController
{
    // Game objects with "1", "2"... .
    [SerializeField]
    private GameObject[] stepNumbers;

    /// <summary>
    /// Executed when the forward button is pressed.
    /// </summary>
    protected override void DoubleNextStepMessage()
    {
        base.DoubleNextStepMessage();

        // step is 1-based. Past the last number the current display stays unchanged instead of
        // clearing.
        if (step - 1 < stepNumbers.Length)
        {
            for (int i = 0; i < stepNumbers.Length; i++)
            {
                stepNumbers[i].gameObject.SetActive(i == step - 1);
            }
        }
    }
}
