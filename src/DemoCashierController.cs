/*
 * Buys a demo coin package through Prime31 in-app purchase and credits its amount. Offline it adds
 * the amount to the session balance; online it asks the server to update the fun balance. On
 * success the top bar and the slot-menu balance copy are refreshed.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class DemoCashierController : BaseController
{
	public GameObject Grid;

	public GameObject Row;

	public void PerformPurchase(string coins)
	{
		PopupManager.OpenSystemPopup();
		string item = string.Format(Constants.PurchaseItemFormat, coins);
		// Strips letters, underscores and hyphens from the product id; what remains must be a
		// plain integer, or int.Parse throws.
		string s = new Regex("([a-zA-Z_-])", RegexOptions.IgnoreCase).Replace(item, string.Empty);
		int amount = int.Parse(s);
		LogUtil.D(string.Format("[{0}] Cashier item index: [{1}]", "DemoCashierController", item));
		Prime31.IAP.purchaseConsumableProduct(item, delegate(bool didSucceed, string error)
		{
			LogUtil.D(string.Format("[{0}] purchasing product [{1}] result: [{2}]", "DemoCashierController", item, didSucceed));
			if (didSucceed)
			{
				if (session.IsOfflineMode)
				{
					session.Balance += amount;
					RefreshBalance();
					PopupManager.CloseAllPopups();
				}
				else
				{
					ServerHelper.UpdateFunBalance(amount, delegate(bool success)
					{
						if (success)
						{
							RefreshBalance();
						}
					});
				}
			}
			else
			{
				LogUtil.D(string.Format("[{0}] purchasing error [{1}]", "DemoCashierController", error));
				// On failure only the system popup closes, and the balance is unchanged.
				PopupManager.CloseSystemPopup();
			}
		});
	}

	private void RefreshBalance()
	{
		// Falls back to TopBarDemo when no TopBar instance exists.
		if (TopBar.Instance != null) TopBar.Instance.Refresh(false); else TopBarDemo.Instance.Refresh();
		if (session.IsOpenedSlotMenu())
		{
			// While the slot menu is open, the temporary copy is kept equal to the new balance.
			session.TempUserBalance = session.Balance;
		}
	}
}
