using System.Collections;
using System.Collections.Generic;
using UnitySlot;
using UnityEngine;

/// <summary>
/// Shows the won lines one after another: each gets a WinMessage to the slot's scripts and stays
/// CurrentSlotInfo.lineDelay seconds (held while paused); ShowWinLinesCompletedMessage follows the
/// last one.
/// </summary>
public class SlotLinesManager : MonoBehaviour
{
    private readonly List<int> shownLines = new List<int>();

    private List<WMWinInfo> winLines = new List<WMWinInfo>();

    private bool paused;

    private Coroutine showing;

    /// <summary>
    /// The line numbers drawn on the reels now.
    /// </summary>
    public List<int> ShownLines
    {
        get { return shownLines; }
    }

    public void ShowWinLines(List<WMWinInfo> lines, float lineDelay)
    {
        ResetState();
        winLines = lines;
        showing = StartCoroutine(Show(lineDelay));
    }

    private IEnumerator Show(float lineDelay)
    {
        var target = CommonHelper.SlotController.gameObject;
        foreach (var info in winLines)
        {
            while (paused)
            {
                yield return null;
            }
            HideAllLines();
            if (info.line > 0)
            {
                shownLines.Add(info.line);
            }
            target.BroadcastMessage("WinMessage", info, SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(lineDelay);
        }
        showing = null;
        target.BroadcastMessage("ShowWinLinesCompletedMessage", SendMessageOptions.DontRequireReceiver);
    }

    public bool IsShowing
    {
        get { return showing != null; }
    }

    /// <summary>
    /// Draws every won line of the last spin at once.
    /// </summary>
    public void ShowWinningLine()
    {
        HideAllLines();
        foreach (var info in winLines)
        {
            if (info.line > 0)
            {
                shownLines.Add(info.line);
            }
        }
    }

    public void HideAllLines()
    {
        shownLines.Clear();
    }

    public void SetAnimationPause(bool pause)
    {
        paused = pause;
    }

    public void ResetState()
    {
        if (showing != null)
        {
            StopCoroutine(showing);
            showing = null;
        }
        paused = false;
        HideAllLines();
    }
}
