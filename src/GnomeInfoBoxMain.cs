/*
 * Drives the main info box. By default it shows game info, and on a bonus it shows the super
 * panel. For each win line it shows that line's symbols, line number and amount. Two seconds after
 * the last win line it switches to the risk panel. Line masks and icon sprites come from
 * CurrentSlotInfo on the SlotContainer object, and symbols and win lines come from
 * GameState.CurrentGame. Each show method hides every panel and stops coroutines, which cancels a
 * pending ShowWinLinesInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySlot;

public class GnomeInfoBoxMain : MonoBehaviour
{
    public GameObject infoGame;
    public GameObject infoWin;
    public GameObject infoRisk;
    public GameObject infoBet;
    public GameObject infoSuper;
    public UILabel lineNumberLabel;
    public UILabel lineScoreLabel;
    public UI2DSprite[] icons;
    public UITable winLineTable;

    private CurrentSlotInfo _slotInfo;
    /// <summary>
    /// Read from CurrentSlotInfo in Start but used here only for logging.
    /// </summary>
    private float _lineDelay;
    private float _nextLineTime;
    /// <summary>
    /// The 5 by 3 grid gives 15 cell indices, which are the bits tested in each line mask.
    /// </summary>
    private const int reelsNum = 5;
    private const int rowsNum = 3;

    private void Start()
    {
        ResetState();
        ShowDoubleGameInfo();
        var slotContainer = GameObject.FindGameObjectWithTag("SlotContainer");
        _slotInfo = slotContainer.GetComponent<CurrentSlotInfo>();
        if (_slotInfo == null)
            LogUtil.W(this, "Cant find 'CurrentSlotInfo'");
        _lineDelay = _slotInfo.lineDelay;
        LogUtil.D("[Gnome.GnomeInfoBoxMain] _lineDelay => " + _lineDelay);
    }

    public void DoubleMessage()
    {
        ShowDoubleGameInfo();
    }

    public void SpinMessage()
    {
        ShowDoubleGameInfo();
    }

    public void WinMessage(WMWinInfo info)
    {
        ResetState();
        var linesList = new List<int>();
        // linesIndex is zero-based while line numbers start at 1. Bit i set in the mask means grid
        // cell i is on the line, so a mask with bits 0, 3, 6, 9 and 12 set yields cells 0, 3, 6, 9
        // and 12 in that order.
        int line = _slotInfo.linesIndex[info.line - 1];
        for (int i = 0; i < reelsNum*rowsNum; i++)
        {
            // Shift binds tighter than &, so this tests (1 << i) & line.
            if ((1 << i & line) != 0)
            {
                linesList.Add(i);
            }
        }

        // The value at the line's position in WinLinesLength is signed. Its sign gives the
        // direction and its magnitude the number of matching symbols.
        int lineNum = GameState.CurrentGame.WinLines.ToList().IndexOf(info.line);
        int dir = GameState.CurrentGame.WinLinesLength[lineNum];
        if (dir < 0)
        {
            // A negative direction reverses the cells so the list runs right to left.
            linesList.Reverse();
        }

        for (int i = 0; i < icons.Length; i++)
        {
            // For a negative direction the icons fill from the last slot backwards. Example: dir
            // -3 lights icons[last], icons[last-1] and icons[last-2] with the three rightmost
            // symbols. linesList needs at least icons.Length entries.
            UI2DSprite icon = icons[dir > 0 ? i : icons.Length - 1 - i];
            icon.sprite2D = _slotInfo.icons[GameState.CurrentGame.ReelSymbols[linesList[i]] - 1];
            if (i < Mathf.Abs(dir))
            {
                icon.gameObject.SetActive(true);
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }
        infoWin.SetActive(true);
        lineNumberLabel.text = info.line.ToString();
        lineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);
        winLineTable.Reposition();
        // Only the last win line in WinLines leads on to the risk panel.
        StartCoroutine(ShowWinLinesInfo(info, lineNum == GameState.CurrentGame.WinLines.Count - 1));
    }

    private IEnumerator ShowWinLinesInfo(WMWinInfo info, bool last)
    {
        yield return new WaitForSeconds(2f);
        if (last)
        {
            ShowTakeOrWin();
        }
    }

    private void SpinCompleteMessage()
    {
    }

    public void BonusMessage()
    {
        ShowSuperGame();
    }

    private void ShowSuperGame()
    {
        ResetState();
        infoSuper.SetActive(true);
        StopAllCoroutines();
    }

    private void ShowTakeOrWin()
    {
        ResetState();
        infoRisk.SetActive(true);
        StopAllCoroutines();
    }

    private void ShowDoubleGameInfo()
    {
        ResetState();
        infoGame.SetActive(true);
        StopAllCoroutines();
    }

    private void ResetState()
    {
        infoRisk.SetActive(false);
        infoWin.SetActive(false);
        infoGame.SetActive(false);
        infoBet.SetActive(false);
        infoSuper.SetActive(false);
    }
}
