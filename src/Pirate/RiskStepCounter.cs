/*
 * Shows a step number sprite for the risk round, advancing once per DoubleNextStepMessage.
 */
using UnityEngine;

namespace Pirate
{
public class RiskStepCounter : MonoBehaviour
{
    int step;

    [SerializeField]
    Sprite[] numSprites;

    [SerializeField]
    SpriteRenderer counterRenderer;    

    void OnEnable()
    {
        // Starting at -1 makes the first step show numSprites[0].
        step = -1;
    }

    void DoubleNextStepMessage()
    {
        step++;
        if (step < numSprites.Length)
        {
            counterRenderer.sprite = numSprites[step];
        }
    }
}
}
