/*
 * Switches the info panel between four objects: infoCommon for hint pictures and bonus
 * announcements, infoWin for line details, infoRisk for the take-or-risk prompt, and infoBet as
 * the idle view. ResetState hides all four before any of them is shown. WinMessage fills the icon
 * row for one winning line. For the last line in GameState.CurrentGame.WinLines, a coroutine waits
 * one second and then shows the bonus announcement or the risk prompt. The bonus flag remembers
 * that a bonus was announced, so the next OnEnable with a positive total win shows the risk prompt
 * instead of the bet view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySlot;

namespace Pirate
{
public class InfoBoxMain : MonoBehaviour
{
    [SerializeField]
    GameObject infoCommon, infoWin, infoRisk, infoBet;

    [SerializeField]
    SpriteRenderer infoCommonRenderer;
    
    [SerializeField]
    Sprite wildCardInfoSprite;

    [SerializeField]
    Sprite barrelIconInfoSprite;

    [SerializeField]
    Sprite chestIconInfoSprite;

    [SerializeField]
    Sprite barrelBonusInfoSprite;

    [SerializeField]
    Sprite chestBonusInfoSprite;

    [SerializeField]
    UITable winLineTable;

    [SerializeField]
    UI2DSprite[] iconPlaces;

    [SerializeField]
    Sprite[] icons;

    [SerializeField]
    UILabel lineNumberLabel;

    [SerializeField]
    UILabel lineScoreLabel;

    bool bonus = false;

    private const int reelsNum = 5;
    private const int rowsNum = 3;
    CurrentSlotInfo slotInfo;

    void Start ()
	{
        ResetState();
        ShowInfo();
        var container = GameObject.FindGameObjectWithTag("SlotContainer");
        this.slotInfo = container.GetComponent<CurrentSlotInfo>();
	}

    void OnEnable()
    {
        if (bonus && GameState.CurrentGame.TotalWinScore > 0)
        {
            ShowTakeOrWin();
            bonus = false;
        }
        else
        {
            ResetState();
            infoBet.SetActive(true);            
        }
    }       

    public void SpinMessage()
    {
        ShowInfo();
    }
   
    public void WinMessage(WMWinInfo info)
    {
        List<int> winIndexes = new List<int>();
        // linesIndex holds one bit mask per line, indexed by line number minus one. Bit i set
        // means cell i lies on the line; for example, mask 0b10101 gives cells 0, 2 and 4.
        int linesIndex = this.slotInfo.linesIndex[info.line - 1];
        for (int i = 0; i < 15; i++)
        {
            if ((1 << i & linesIndex) != 0)
                winIndexes.Add(i);
        }
        int pos = GameState.CurrentGame.WinLines.ToList().IndexOf(info.line);
        var length = GameState.CurrentGame.WinLinesLength[pos];
        // A negative length means the win counts from the other end, so the cell order is
        // reversed.
        if (length < 0)
            winIndexes.Reverse();

        for (int i = 0; i < iconPlaces.Length; i++)
        {
            // For a negative length the row is also filled from the last place backward, and only
            // the first |length| entries are shown: length -3 with five places shows places 4, 3
            // and 2. winIndexes must hold at least as many cells as there are places.
            UI2DSprite iconPlace = iconPlaces[length > 0 ? i : iconPlaces.Length - 1 - i];
            iconPlace.sprite2D = icons[GameState.CurrentGame.ReelSymbols[winIndexes[i]] - 1];
            
            if (i < Mathf.Abs(length))
            {
                iconPlace.gameObject.SetActive(true);
            }
            else
            {
                iconPlace.gameObject.SetActive(false);
            }
        }
        lineNumberLabel.text = info.line.ToString();
        lineScoreLabel.text = StringUtil.FormatMoney(info.amount, false);

        infoRisk.SetActive(false);
        infoCommon.SetActive(false);
        infoBet.SetActive(false);  

        infoWin.SetActive(true);
        winLineTable.Reposition();

        // Only the last entry of WinLines moves on to the bonus or risk view.
        StartCoroutine(ShowWinLinesInfo(info, pos == GameState.CurrentGame.WinLines.Count - 1));
    }    

    private IEnumerator ShowWinLinesInfo(WMWinInfo info, bool last)
    {
        yield return new WaitForSeconds(1);

        if (last)
        {
            if(GameState.CurrentGame.CurrentSuperGames.Count > 0)
            { 
                bonus = true;
                ShowBonus();
            }
            else
            {
                ShowTakeOrWin();
            }
        }
    }

    private void ShowBonus()
    {
        ResetState();

        // Only the first super game decides the picture, and any keyword other than superbarrel
        // gets the chest picture.
        if(GameState.CurrentGame.CurrentSuperGames[0].Keyword == "superbarrel")
        {
            infoCommonRenderer.sprite = barrelBonusInfoSprite;
        }
        else
        {
            infoCommonRenderer.sprite = chestBonusInfoSprite;
        }

        infoCommon.SetActive(true);
    }

    private void SpinCompleteMessage()
    {
        if (GameState.CurrentGame.WinLines.Count == 0)
        {
            if(GameState.CurrentGame.CurrentSuperGames.Count > 0)
            {
                bonus = true;
                ShowBonus();
            }
            else
            {
                ResetState();
                infoBet.SetActive(true);
            }
        }
    }
    
    private void ShowTakeOrWin()
    {
        ResetState();      
        infoRisk.SetActive(true);
        StopAllCoroutines();
        
    }

    private void ShowInfo()
    {
        ResetState();
        // Random.Range with int bounds excludes the upper bound, so 0, 1 and 2 each pick one hint
        // and the default case is not reached.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                infoCommonRenderer.sprite = wildCardInfoSprite;
                break;
            case 1:
                infoCommonRenderer.sprite = barrelIconInfoSprite;
                break;
            case 2:
                infoCommonRenderer.sprite = chestIconInfoSprite;
                break;
            default:
                break;
        }
        infoCommon.SetActive(true);

        StopAllCoroutines();
    }

    private void ResetState()
    {
        infoRisk.SetActive(false);
        infoWin.SetActive(false);
        infoCommon.SetActive(false);
        infoBet.SetActive(false);        
    }
}
}
