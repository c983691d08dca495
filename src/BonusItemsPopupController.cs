/*
 * Shows the user's bonuses in a paged table. On Start it builds one list with obtained bonuses
 * first and available ones after, splits it into pages of four, and draws the first page. Each
 * page change destroys the children of every row anchor and creates a fresh Row prefab for each
 * item under the matching anchor. Each row gets five text cells and a sixth cell that shows either
 * a percentage or an information link. The public navigation methods keep the page within
 * 1..TotalPages and redraw through ChangePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Server;
using Core.Server.Response.User;
using UnitySlot;
using Object = UnityEngine.Object;

public class BonusItemsPopupController : UnityEngine.MonoBehaviour
{
    private const int PageSize = 4;
    /// <summary>
    /// One-based page index; ChangePage reads Pages[CurrentPage - 1].
    /// </summary>
    private int CurrentPage = 1; 
    private int TotalPages;
    private List<UIWidget> ItemsList = new List<UIWidget>();
    private List<List<BonusItem>> Pages = new List<List<BonusItem>>();

    /// <summary>
    /// One anchor per visible row; FillRows indexes them by position within the page, so a full
    /// page needs PageSize of them.
    /// </summary>
    public List<UnityEngine.Transform> Rows;
    public UnityEngine.GameObject Row, Navigation, BonusesContainer;

    // Use this for initialization
    private void Start()
    {
        List<BonusItem> items = GetBonusItems();
        // With no bonuses nothing is drawn and the page list stays empty.
        if (items.Count > 0)
        {
            // Float division keeps the remainder so a partial last page counts: 9 items give
            // ceil(2.25) = 3 pages.
            TotalPages = (int) Math.Ceiling(items.Count/(float) PageSize);
            for (int i = 0; i < items.Count; i = i + PageSize)
            {
                // Chunks start at 0, 4, 8 for 9 items; Math.Min trims the last one to the single
                // remaining item.
                Pages.Add(items.GetRange(i, Math.Min(PageSize, items.Count - i)));
            }
            
            // The navigation bar and its total label appear only when there is more than one page.
            if (TotalPages > 1)
            {
                Navigation.SetActive(true);
                Navigation.transform.FindChild("TotalPages").GetComponent<UILabel>().text = TotalPages.ToString();
            }

            ChangePage();
        }
    }

    private List<BonusItem> GetBonusItems()
    {
        List<BonusItem> ret = new List<BonusItem>();

        // Obtained bonuses are added before available ones, which fixes their order across the
        // pages.
        BonusData bonusData = SessionData.Instance.UserBonuses;
        foreach (Bonus bonus in bonusData.ObtainedBonuses)
        {
            ret.Add(new BonusItem(bonus, true));
        }
        foreach (Bonus bonus in bonusData.AvailableBonuses)
        {
            ret.Add(new BonusItem(bonus, false));
        }
        
        return ret;
    }

    private void FillRows(List<BonusItem> items)
    {
        int rowCount = 0;

        foreach (BonusItem item in items)
        {
            UnityEngine.GameObject row = NGUITools.AddChild(Rows[rowCount].gameObject, Row);
            var rowWidget = row.GetComponent<UIWidget>();
            // Anchoring the new row to its slot makes it follow the slot's rectangle instead of
            // keeping the prefab's placement.
            rowWidget.SetAnchor(Rows[rowCount]);
            ItemsList.Add(row.GetComponent<UIWidget>());

            var cell1 = row.transform.FindChild("Cell1").GetComponent<UILabel>();
            var cell2 = row.transform.FindChild("Cell2").GetComponent<UILabel>();
            var cell3 = row.transform.FindChild("Cell3").GetComponent<UILabel>();
            var cell4 = row.transform.FindChild("Cell4").GetComponent<UILabel>();
            var cell5 = row.transform.FindChild("Cell5").GetComponent<UILabel>();
            var cell6 = row.transform.FindChild("Cell6");

            cell1.text = item.Name;
            if (item.Sum != null)
            {
                string sumVal = StringUtil.FormatMoney((double) item.Sum, true);
                // An asterisk marks a sum whose bonus has no progress value, e.g. a Sum of 500
                // with a null Percentage shows the formatted 500 followed by '*'.
                cell2.text = item.Percentage == null ? sumVal + "*" : sumVal;
            }
            else
            {
                cell2.text = string.Empty;
            }

            // Null optional fields leave their cells empty; the finish date is a Unix timestamp
            // rendered as day.month.year.
            cell3.text = item.FinishDate == null ? string.Empty : DateUtil.UnixTimestampToDate((long) item.FinishDate, "dd.MM.yyyy", false);
            cell4.text = item.MinDeposit != null ? StringUtil.FormatMoney(item.MinDeposit, true) : string.Empty;
            cell5.text = item.MaxDeposit != null ? StringUtil.FormatMoney(item.MaxDeposit, true) : string.Empty;
           
            //We need to show obtained bonus details or link for not obtained yet
           if (item.IsObtained)
           {
               // A Percentage of 40 is shown as '40%'.
               cell6.gameObject.transform.FindChild("Percentage").GetComponent<UILabel>().text = item.Percentage.Value + "%";
               cell6.gameObject.transform.FindChild("Percentage").gameObject.SetActive(true);
           }
           else
           {
               cell6.gameObject.transform.FindChild("Link").GetComponent<UILabel>().text = Constants.BonusMoreInformation;
               // The bonus's Link is appended directly to the production domain with no separator
               // added.
               cell6.gameObject.transform.FindChild("Link").GetComponent<OpenUrlController>().url = SessionData.Instance.ProductionDomain + item.Link;
               // The URL opener reports back to OpenUrlResponse, which only logs the response.
               cell6.gameObject.transform.FindChild("Link").GetComponent<OpenUrlController>().callback = OpenUrlResponse;
               cell6.gameObject.transform.FindChild("Link").gameObject.SetActive(true);
           }

            rowCount++;
        }
    }

    /// <summary>
    /// Each navigation method redraws only when the index actually changes, so clicks at a boundary
    /// do nothing.
    /// </summary>
    public void NextPage()
    {
        if (CurrentPage < TotalPages)
        {
            CurrentPage++;
            ChangePage();
        }
    }

    public void PreviousPage()
    {
        if (CurrentPage > 1)
        {
            CurrentPage--;
            ChangePage();
        }
    }

    public void FirstPage()
    {
        if (CurrentPage != 1)
        {
            CurrentPage = 1;
            ChangePage();
        }
    }

    public void LastPage()
    {
        if (CurrentPage != TotalPages)
        {
            CurrentPage = TotalPages;
            ChangePage();
        }
    }

    private void ChangePage()
    {
        // Rows of the previous page are destroyed first; otherwise both pages' rows would stack in
        // the same anchors.
        for (int i = 0; i < Rows.Count; i++)
        {
            NGUITools.DestroyChildren(Rows[i]);
        }
        Navigation.transform.FindChild("CurrentPage").GetComponent<UILabel>().text = CurrentPage.ToString();

        FillRows(Pages[CurrentPage - 1]);
    }

    private void OpenUrlResponse(string response)
    {
        LogUtil.D("Bonus info web page => " + response);
    }
}
