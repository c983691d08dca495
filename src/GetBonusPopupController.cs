/*
 * Fills a received-bonus popup from the session's ReceivedBonus. It puts the title into a
 * localized template and formats the sum, then clears ReceivedBonus so the same bonus is not shown
 * twice.
 */
using UnityEngine;
using UnitySlot;
using Core.Server;

public class GetBonusPopupController : MonoBehaviour
{
    public UILabel textLabel;
	public UILabel sumLabel;

    // Use this for initialization
    void Start()
    {
        var data = SessionData.Instance;
        textLabel.text = string.Format(Localization.Get("popup_get_bonus_text"),data.ReceivedBonus.Title);
        sumLabel.text = StringUtil.FormatMoney((double)data.ReceivedBonus.Sum, true);
        data.ReceivedBonus = null;
    }

	public void Close()
	{
		PopupManager.Close ("GetBonusPopup");
	}
}
