using UnityEngine;

/// <summary>
/// The slot menu's info bar (tagged InfoBarSlotMenu): the bet per line, the lines, the total bet and
/// the win, each shown on its label.
/// </summary>
public class SlotMenuInfoBar : MonoBehaviour
{
    public UILabel BetLabel;
    public UILabel LinesLabel;
    public UILabel BetSumLabel;
    public UILabel WinLabel;

    private double bet;
    private int lines;
    private double betSum;
    private double win;

    public double Bet
    {
        get { return bet; }
        set { bet = value; Show(BetLabel, StringUtil.FormatMoney(value)); }
    }

    public int Lines
    {
        get { return lines; }
        set { lines = value; Show(LinesLabel, value.ToString()); }
    }

    public double BetSum
    {
        get { return betSum; }
        set { betSum = value; Show(BetSumLabel, StringUtil.FormatMoney(value)); }
    }

    public double Win
    {
        get { return win; }
        set { win = value; Show(WinLabel, StringUtil.FormatMoney(value)); }
    }

    private static void Show(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
