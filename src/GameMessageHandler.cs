/*
 * Handlers for game event messages called by name. Only the bonus and bonus-spin handlers do
 * anything, and they just log a warning; the rest are empty.
 */
using UnityEngine;
using UnitySlot;

public class GameMessageHandler : MonoBehaviour
{
    public  void WinMessage(WMWinInfo info)
    {
    }

    public  void SpinMessage()
    {
    }

    public void BonusMessage()
    {
        LogUtil.W(this,"BonusMessage");
    }

    public void BonusSpinMessage()
    {
        LogUtil.W(this,"BonusSpinMessage");
    }

    public void BetMessage(int i)
    {
    }

    public void ShowInfoMessage()
    {
    }

    public void MaxBetMessage()
    {
    }

    public void LinesMessage(int i)
    {
    }

    public void DoubleMessage()
    {
    }

    public void AutoplayMessage()
    {
    }

    public void SpinCompleteMessage()
    {
    }

    public void DoubleNextStepMessage()
    {
    }

    public void SpinStartMessage()
    {
    }
}
