/*
 * Gives a game object a receiver for each named slot message, such as spin start, win, bet, bonus
 * or the double steps, so that each arrival can be traced. The methods are private and take no
 * parameters, so they are reached by name through Unity's SendMessage or BroadcastMessage. Each
 * one passes LogUtil.D this component and a string built from arrows, the message name and the
 * receiving game object, and does nothing else.
 */
using UnityEngine;

public class DebugBroadcasts : MonoBehaviour
{
	/// <summary>
	/// The concatenation turns gameObject into text through its ToString, which for a Unity object
	/// gives its name and type.
	/// </summary>
	void WinMessage()
	{
		LogUtil.D(this, "----------->> WinMessage >>> " + gameObject + " ");
	}

	void SpinMessage()
	{
        LogUtil.D(this, "----------->> SpinMessage >>> " + gameObject + " ");
    }

	void BetMessage()
	{
        LogUtil.D(this, "----------->> BetMessage >>> " + gameObject + " ");
    }

	void ShowInfoMessage()
	{
        LogUtil.D(this, "----------->> ShowInfoMessage >>> " + gameObject + " ");
    }

	void MaxBetMessage()
	{
        LogUtil.D(this, "----------->> MaxBetMessage >>> " + gameObject + " ");
    }

	void LinesMessage()
	{
        LogUtil.D(this, "----------->> LinesMessage >>> " + gameObject + " ");
    }

    void DoubleMessage()
    {
        LogUtil.D(this, "----------->> DoubleMessage >>> " + gameObject + " ");
    }

    void DoubleWinMessage()
    {
        LogUtil.D(this, "----------->> DoubleWinMessage >>> " + gameObject + " ");
    }

    void DoubleLoseMessage()
    {
        LogUtil.D(this, "----------->> DoubleLoseMessage >>> " + gameObject + " ");
    }

    void AutoplayMessage()
    {
        LogUtil.D(this, "----------->> AutoplayMessage >>> " + gameObject + " ");
    }

    void SpinCompleteMessage()
    {
        LogUtil.D(this, "----------->> SpinCompleteMessage >>> " + gameObject + " ");
    }

    void DoubleNextStepMessage()
    {
        LogUtil.D(this, "----------->> DoubleNextStepMessage >>> " + gameObject + " ");
    }
    
	void BonusSpinMessage()
	{
		LogUtil.D(this, "----------->> BonusSpinMessage >>> " + gameObject + " ");
	}

	void BonusMessage()
	{
		LogUtil.D(this, "----------->> BonusMessage >>> " + gameObject + " ");
	}

	void ShowWinLinesCompletedMessage()
	{
        LogUtil.D(this, "----------->> ShowWinLinesCompletedMessage >>> " + gameObject + " ");
    }

	void SpinStartMessage()
    {
        LogUtil.D(this, "----------->> SpinStartMessage >>> " + gameObject + " ");
    }
}
