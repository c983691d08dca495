/*
 * On each DoubleNextStepMessage, shows the current total win in two labels, one through the
 * localized reward format, and twice that win as the next amount. For example, a win of 50 shows
 * 100 as next.
 */
using System;
using UnityEngine;

using UnitySlot;

public class InfoBoxRisk : MonoBehaviour
{
    [SerializeField]
    private UILabel current1 = default(UILabel);

    [SerializeField]
    private UILabel current2 = default(UILabel);

    [SerializeField]
    private UILabel next = default(UILabel);

    private double win
    {
        // Read from GameState on every use, so the labels reflect the value at call time.
        get { return GameState.CurrentGame.TotalWinScore; }
    }

    public void DoubleNextStepMessage()
    {
        var winBoxString = win.FormatMoney();
        current1.text = winBoxString;
        current2.text = String.Format(Localization.Get("slotmenu_info_box_reward"), winBoxString);
        next.text = (win * 2).FormatMoney();
    }
}
