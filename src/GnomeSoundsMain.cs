/*
 * Starts the bonus music on BonusMessage. The bet and lines messages play nothing.
 */
using UnityEngine;
using UnitySlot;

public class GnomeSoundsMain : MonoBehaviour
{
    public void BetMessage()
    {
    }

    public void LinesMessage()
    {
    }

    public void BonusMessage()
    {
        SoundManager.Instance.Play("bonus:music");
    }
}
