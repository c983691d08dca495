/*
 * Fills one row of the cash history grid from a UnitedHistoryItem and handles cancelling a pending
 * withdrawal. FillItem chooses the direction and method icons and labels, formats sum, bonus and
 * date, and sets the status colour, text and cancel button visibility from the status string.
 * OnDeleteItem asks the server to delete the entry; on success it marks the row cancelled and
 * broadcasts outHistoryDeleted so the history list reloads.
 */
using Core.Server.Request;
using Core.Server.Response;

using UnitySlot;
using UnityEngine;

public class CashHistoryItemController : MonoBehaviour
{
    public UILabel itemNumber;
    public UISprite directionSprite;
    public UISprite methodSprite;
    public UILabel itemOperationTypeIcons;
    public UILabel itemOperationType;
    public UILabel itemSum;
    public UILabel itemBonus;
    public UILabel itemDate;
    public UILabel itemStatus;
    public GameObject cancelButton;

    private string itemId;
    private const string bgLine1 = "ss_row1_part";
    private const string bgLine2 = "ss_row2_part";
    private UnitedHistoryItem historyItem;
    private string status;


    public void FillItem(int lineNumber, UnitedHistoryItem historyItem)
    {
        // Sprites are cleared first, so no icon from earlier data stays when no case below sets
        // one.
        methodSprite.spriteName = string.Empty;
        directionSprite.spriteName = string.Empty;

        this.historyItem = historyItem;

        itemNumber.text = historyItem.Id;
        itemId = historyItem.Id;
        status = historyItem.Status;


        // Direction "+" shows only the name. "-" adds the requisites as a second, coloured
        // subscript line using NGUI markup. Any other direction leaves these labels as they are.
        switch (historyItem.Direction)
        {
            case "+":
                itemOperationTypeIcons.text = historyItem.Name;
                directionSprite.spriteName = "cashin_icon";
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
            case "-":
                itemOperationTypeIcons.text = historyItem.Name + "\n" + "[A8E0FBFF][sub]" + historyItem.Requisites + "[/sub][-]";
                directionSprite.spriteName = "cashout_icon";
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
        }

        // Known methods show their icon and clear the plain label, and mk reuses the sms icon. Any
        // other method, empty included, hides both icons, blanks the icon label and shows the name
        // in the plain label, overriding the direction case above.
        switch (historyItem.Method)
        {
            case "sms":
                methodSprite.spriteName = "sms_icon";
                methodSprite.enabled = true;
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
            case "cc":
                methodSprite.spriteName = "card_icon";
                methodSprite.enabled = true;
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
            case "qiwi":
                methodSprite.spriteName = "qiwi_icon";
                methodSprite.enabled = true;
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
            case "mk":
                methodSprite.spriteName = "sms_icon";
                methodSprite.enabled = true;
                directionSprite.enabled = true;
                itemOperationType.text = string.Empty;
                break;
            default:
                itemOperationType.text = historyItem.Name;
                methodSprite.enabled = false;
                directionSprite.enabled = false;
                itemOperationTypeIcons.text = string.Empty;
                break;
        }

        itemSum.text = StringUtil.FormatMoney(historyItem.Sum, true);

        // Bonus is nullable; a null bonus leaves the label empty.
        itemBonus.text = historyItem.Bonus != null ? StringUtil.FormatMoney((double) historyItem.Bonus, true) : string.Empty;

        itemDate.text = DateUtil.UnixTimestampToDate(historyItem.Date, "dd.MM.yyyy  HH:mm", true);

        // The colour comes from the status field set above: red for del, green for fin, white
        // otherwise.
        itemStatus.color = GetStatusColor();

        // Only new keeps the cancel button visible; every other status, known or not, hides it.
        switch (historyItem.Status)
        {
            case "new":
                SetItemNew();
                break;
            case "canceled":
                SetItemCancelled();
                break;
            case "ready":
                SetItemReady();
                break;
            case "outplayed":
                SetItemPlayed();
                break;
            case "del":
                SetItemDel();
                break;
            case "fin":
                SetItemFin();
                break;
            case "proc":
                SetItemProc();
                break;
            default:
                cancelButton.SetActive(false);
                break;
        }
    }

    public void OnDeleteItem()
    {
        // The row is updated and outHistoryDeleted is broadcast only after the server confirms the
        // deletion; CashHistoryController reacts by clearing and reloading its data.
        ServerHelper.DeleteOutCashier(itemId, () =>
                                     {
                                         historyItem.Status = "canceled";
                                         EventMessenger.Instance.Broadcast("outHistoryDeleted");
                                         SetItemCancelled();
                                     });
    }

    private void SetItemCancelled()
    {
        itemStatus.text = Constants.CashOutStatusCanceled;
        cancelButton.SetActive(false);
    }

    private void SetItemReady()
    {
        itemStatus.text = Constants.CashOutStatusReady;
        cancelButton.SetActive(false);
    }

    private void SetItemNew()
    {
        itemStatus.text = string.Empty;
        cancelButton.SetActive(true);
    }

    private void SetItemPlayed()
    {
        itemStatus.text = Constants.CashBoxStatusBonusPlayed;
        cancelButton.SetActive(false);
    }

    private void SetItemDel()
    {
        itemStatus.text = Constants.CashOutStatusDel;
        cancelButton.SetActive(false);
    }

    private void SetItemFin()
    {
        itemStatus.text = Constants.CashOutStatusFin;
        cancelButton.SetActive(false);
    }

    private void SetItemProc()
    {
        itemStatus.text = Constants.CashOutStatusProc;
        cancelButton.SetActive(false);
    }

    public Color GetStatusColor()
    {
        switch (status)
        {
            case "del":
                return Color.red;
            case "fin":
                return Color.green;
            default:
                return Color.white;
        }
    }
}
