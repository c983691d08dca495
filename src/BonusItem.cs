/*
 * Turns one server Bonus record into a row model for the bonus list popup. It copies the record's
 * fields under the names the table uses: Date becomes FinishDate, MinDepSum and MaxDepSum become
 * MinDeposit and MaxDeposit, and Progress becomes Percentage. It also records whether the user
 * already holds the bonus.
 */
using System;
using Core.Server.Response.User;

public class BonusItem
{
    public BonusItem(Bonus BonusData, Boolean IsObtained)
    {
        SysName = BonusData.SysName;
        Name = BonusData.Name;
        Sum = BonusData.Sum;
        FinishDate = BonusData.Date;
        MinDeposit = BonusData.MinDepSum;
        MaxDeposit = BonusData.MaxDepSum;
        Percentage = BonusData.Progress;
        Link = BonusData.Link;
        this.IsObtained = IsObtained;
    }

    public string SysName { get; set; }
    public string Name { get; set; }
    public double? Sum { get; set; }
    public long? FinishDate { get; set; }
    public string MinDeposit { get; set; }
    public string MaxDeposit { get; set; }
    public double? Percentage { get; set; }
    public string Link { get; set; }
    public Boolean IsObtained { get; set; }

    public override string ToString()
    {
        // The debug text lists every copied field plus the obtained flag; a null nullable value
        // prints as an empty slot.
        return string.Format("Name: {0}, Sum: {1}, FinishDate: {2}, MinDeposit: {3}, MaxDeposit: {4}, Percentage: {5}, Link: {6}, IsObtained: {7}, SysName: {8} ", Name, Sum, FinishDate, MinDeposit, MaxDeposit, Percentage, Link, IsObtained, SysName);
    }
}
