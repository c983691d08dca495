/*
 * Shows the player's cash history in a grid with page navigation. Start subscribes to events,
 * turns the session's history list into UnitedHistoryItem rows and fills the grid. The paging
 * methods move currentPage, request that page from the server, rebuild the rows from the refreshed
 * session list, then update the balance, page count and navigation. When a row's withdrawal is
 * cancelled, the outHistoryDeleted broadcast clears the session list and reloads the balance and
 * the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Server;

using UnitySlot;
using UnityEngine;

public class CashHistoryController : MonoBehaviour
{
    private static SessionData session = SessionData.Instance;

    public GameObject historyItemGO;
    public UIGrid contentGrid;
    public GameObject navigation;
    public GameObject operationsHistoryTable;

    /// <summary>
    /// Rows currently shown; ParseCashierHistory rebuilds it from session.CashierFullList each
    /// time.
    /// </summary>
    private List<UnitedHistoryItem> allHistoryList = new List<UnitedHistoryItem>();
    private IDictionary<string, Core.Server.Response.Cashier.CashierSettingData> cashierSettingsDictionary;
    private int currentPage = 1;
    private int totalPages;

    private void Start()
    {
        // Each listener added here is removed in OnDestroy.
        EventMessenger.Instance.AddListener("allHistoryRefreshed", ParseCashierHistory);
        EventMessenger.Instance.AddListener("outHistoryDeleted", ReloadCashierAllHistory);
        navigation.SetActive(false);
        totalPages = session.HistoryPagesCount;

        // ParseCashierHistory ends with ChangePage, so the next call refills the grid with the
        // same rows.
        ParseCashierHistory();
        ChangePage();
        ShowNavigation(totalPages);
    }

    void OnDestroy()
    {
        EventMessenger.Instance.RemoveListener("outHistoryDeleted", ReloadCashierAllHistory);
        EventMessenger.Instance.RemoveListener("allHistoryRefreshed", ParseCashierHistory);
    }

    private void ReloadCashierAllHistory()
    {
        // Clears the cached list before asking for the balance and the page again; the null check
        // covers a list that was never loaded.
        if (session.CashierFullList != null)
        {
            session.CashierFullList.Clear();
        }

        ServerHelper.GetBalance(() =>
        {
            TopBar.Instance.Refresh(false);
            GetDataForCurrentPage();
        });
    }

    private void ShowNavigation(int pagesCount)
    {
        // Navigation stays hidden for a single page, and nothing in this class hides it again once
        // shown.
        if (pagesCount > 1)
        {
            navigation.SetActive(true);
            navigation.transform.FindChild("TotalPages").GetComponent<UILabel>().text = pagesCount.ToString();
        }
    }

    private void ParseCashierHistory()
    {
        if (allHistoryList.Count > 0)
        {
            allHistoryList.Clear();
        }

        foreach (Core.Server.Response.Cashier.CashierFullHistoryItem item in session.CashierFullList)
        {
            string method = item.MethodSysName;

            string name = item.Name;

            string status = string.Empty;

            string detail = string.Empty;

            long date = item.Date;

            var sum = item.Sum;

            string direction;
            // Outplayed and bonus entries with a zero bonus get an empty direction, so no
            // direction case matches in the row; other entries keep SysName, and freeze_bonus
            // entries have their sum negated, for example 500 becomes -500.
            if ((item.SysName.StartsWith("outplayed_") || item.SysName.StartsWith("bonus_")) && item.Bonus == 0)
            {
                direction = string.Empty;
            }
            else
            {
                direction = item.SysName;

                if (item.SysName.Contains("freeze_bonus"))
                {
                    sum *= -1;
                }
            }

            // When transaction data exists, its requisites and status fill the row, and a
            // processing date, if set, replaces the item date used for display and sorting.
            if (item.TransactionData != null)
            {
                detail = item.TransactionData.Requisites;
                status = item.TransactionData.Status;

                if (item.TransactionData.ProcDate.HasValue)
                {
                    date = item.TransactionData.ProcDate.Value;
                }
            }

            var unitedHistoryItem = new UnitedHistoryItem
            {
                Id = item.Id,
                SysName = item.SysName,
                Name = name,
                Sum = sum,
                Bonus = item.Bonus,
                Date = date,
                Direction = direction,
                Method = method,
                Status = status,
                Requisites = detail
            };

            allHistoryList.Add(unitedHistoryItem);
        }

        // Newest first: dates are compared in descending order, and ties are broken by Id in
        // descending order. Id is a string, so ties compare as text; with equal dates, Id "9"
        // comes before "10".
        allHistoryList.Sort(delegate(UnitedHistoryItem i1, UnitedHistoryItem i2)
                 {
                     if (!i1.Date.Equals(i2.Date))
                     {
                         return -1 * i1.Date.CompareTo(i2.Date);
                     }

                     return -1 * i1.Id.CompareTo(i2.Id);
                 });

        ChangePage();
    }

    private void ChangePage()
    {
        UILabel actualPage = navigation.transform.FindChild("CurrentPage").GetComponent<UILabel>();
        actualPage.text = currentPage.ToString();
        FillGrid(allHistoryList);
    }

    private void GetDataForCurrentPage()
    {
        // The system popup is closed only in the inner balance callback, after the page is parsed
        // and the totals are updated.
        PopupManager.OpenSystemPopup();

        ServerHelper.CashierFullHistory(currentPage, () =>
        {
            ParseCashierHistory();
            ServerHelper.GetBalance(() =>
            {
                TopBar.Instance.UpdateBonusData(SessionData.Instance.UserData.Bonus);
                TopBar.Instance.UpdateBalance(SessionData.Instance.Balance, false);
                totalPages = session.HistoryPagesCount;
                ShowNavigation(totalPages);
                PopupManager.CloseSystemPopup();
            });
        });
    }

    private void FillGrid(List<UnitedHistoryItem> items)
    {
        RemoveAllItems();
        // The row index i, not the item Id, is passed to FillItem as the line number.
        for (int i = 0; i < items.Count; i++)
        {
            UnitedHistoryItem item = items[i];
            // create new list item
            GameObject newItem = NGUITools.AddChild(contentGrid.gameObject, historyItemGO);

            // fill it up
            newItem.GetComponent<CashHistoryItemController>().FillItem(i, item);

            UIWidget itemWidget = newItem.GetComponent<UIWidget>();
            if (itemWidget != null)
            {
                itemWidget.SetAnchor(operationsHistoryTable);
                itemWidget.SetAnchor((Transform)null);
                itemWidget.ResetAndUpdateAnchors();
            }
        }
        // Depth is set once all rows exist, so every new child is covered, and then the grid
        // repositions them.
        PopupManager.SetDepthForChild(contentGrid.gameObject, 2);
        contentGrid.Reposition();
    }

    private void RemoveAllItems()
    {
        NGUITools.DestroyChildren(contentGrid.transform);
    }

    /// <summary>
    /// Page moves stay within 1 to totalPages and fetch again only when the page changes.
    /// </summary>
    public void NextPage()
    {
        if (currentPage < totalPages)
        {
            currentPage++;
            GetDataForCurrentPage();
        }
    }

    public void PreviousPage()
    {
        if (currentPage > 1)
        {
            currentPage--;
            GetDataForCurrentPage();
        }
    }

    public void FirstPage()
    {
        if (currentPage != 1)
        {
            currentPage = 1;
            GetDataForCurrentPage();
        }
    }

    public void LastPage()
    {
        // If totalPages is 0, this moves to page 0 and fetches it.
        if (currentPage != totalPages)
        {
            currentPage = totalPages;
            GetDataForCurrentPage();
        }
    }

    /// <summary>
    /// Always fetches again, even when already on page 1, unlike FirstPage.
    /// </summary>
    public void RefreshPages()
    {
        currentPage = 1;
        GetDataForCurrentPage();
    }
}
