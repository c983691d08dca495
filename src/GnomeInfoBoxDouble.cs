/*
 * Shows at most one of four double-game panels. A next step shows the bet panel with the doubled
 * stake. A win shows the forward or win panel, and a loss shows the lose panel. ResetState hides
 * all four before any panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class GnomeInfoBoxDouble : MonoBehaviour
{
    public GameObject infoWin;
    public GameObject infoLose;
    public GameObject infoBet;
    public GameObject infoForward;
    public UILabel labelValue;
    public UITable winLineTable;

    private void Start()
    {
        ResetState();
    }

    public void DoubleNextStepMessage()
    {
        ShowDouble();
    }

    public void DoubleMessage()
    {
        ResetState();
    }

    public void DoubleWinMessage()
    {
        ResetState();
        StopAllCoroutines();
        // IsDoubleForward shows the forward panel in place of the normal win panel.
        if (GameState.CurrentGame.IsDoubleForward)
        {
            StartCoroutine(ShowWinOrLose(infoForward));
        }
        else
        {
            StartCoroutine(ShowWinOrLose(infoWin));
        }
    }

    public void DoubleLoseMessage()
    {
        ResetState();
        StopAllCoroutines();
        StartCoroutine(ShowWinOrLose(infoLose));
    }

    private void ShowDouble()
    {
        ResetState();
        infoBet.SetActive(true);

        // Example: a TotalWinScore of 50 shows 100, the amount at stake on this step.
        labelValue.text = StringUtil.FormatMoney(GameState.CurrentGame.TotalWinScore*2, false);
        // Repositioning makes the table lay itself out again after the label text changes.
        winLineTable.Reposition();
    }

    private IEnumerator ShowWinOrLose(GameObject showTarget)
    {
        showTarget.SetActive(true);
        // A zero-second wait only defers to a later frame. The panel is already active at this
        // point.
        yield return new WaitForSeconds(0f);
    }

    private void ResetState()
    {
        infoLose.SetActive(false);
        infoWin.SetActive(false);
        infoBet.SetActive(false);
        infoForward.SetActive(false);
    }
}
