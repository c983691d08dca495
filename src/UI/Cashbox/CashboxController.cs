/*
 * Hosts the cash-in, cash-out and history panels and shows one at a time. Start keeps a system
 * popup open while it loads, in order, cashier settings, bonuses, cash-in data, the first history
 * page, balance and user info. It then updates the top bar and opens cash-in. CashOutController
 * calls SwitchContainer to show history after a payout.
 */
using Core.Server;
using Core.Server.Response.User;
using UnitySlot;
using UnityEngine;

namespace UI.Cashbox
{
	public class CashboxController : MonoBehaviour
	{
		public GameObject CashInContainer;

		public GameObject CashOutContainer;

		public GameObject HistoryContainer;

		public UI2DSprite MainBackground;

		public UISprite AdditionalBackground;

		private BonusPopupController bonusPopupController;

		private void Awake()
		{
			// All panels and backgrounds start hidden; SwitchContainer turns the backgrounds on.
			CashInContainer.SetActive(false);
			CashOutContainer.SetActive(false);
			HistoryContainer.SetActive(false);
			AdditionalBackground.enabled = false;
			MainBackground.enabled = false;
		}

		private void Start()
		{
			PopupManager.OpenSystemPopup();
			bonusPopupController = base.gameObject.GetComponent<BonusPopupController>();
			ServerHelper.GetCashierFullSettings(delegate
			{
				ServerHelper.GetBonuses(delegate
				{
					CashInContainer.GetComponent<CashInController>().Init();
					ServerHelper.CashierFullHistory(1, delegate
					{
						ServerHelper.GetBalance(delegate
						{
							ServerHelper.GetUserInfo(delegate
							{
								TopBar.Instance.UpdateLevelData(SessionData.Instance.UserData.Level);
								TopBar.Instance.UpdateBonusData(SessionData.Instance.UserData.Bonus);
								TopBar.Instance.UpdateBalance(SessionData.Instance.Balance, false);
								TopBar.Instance.Refresh(false);
								// Without a BonusPopupController the popup closes, and no panel or
								// background is shown.
								if (bonusPopupController != null)
								{
									bonusPopupController.Init();
									// Passes the cash-in object's name, which falls to the default
									// case.
									SwitchContainer(CashInContainer.transform.name);
								}
								else
								{
									PopupManager.CloseSystemPopup();
								}
							});
						});
					});
				});
			}, null);
		}

		private void RefreshHistory()
		{
			PopupManager.OpenSystemPopup();
			ServerHelper.CashierFullHistory(1, delegate
			{
				PopupManager.CloseSystemPopup();
			});
		}

		public void SwitchContainer(string ObjectName)
		{
			AdditionalBackground.enabled = true;
			MainBackground.enabled = true;
			switch (ObjectName)
			{
			case "CashOutContainer":
				CashInContainer.SetActive(false);
				CashOutContainer.SetActive(true);
				HistoryContainer.SetActive(false);
				break;
			case "HistoryContainer":
				// Opens the system popup until the first history page arrives.
				RefreshHistory();
				CashInContainer.SetActive(false);
				CashOutContainer.SetActive(false);
				HistoryContainer.SetActive(true);
				HistoryContainer.GetComponent<CashHistoryController>().RefreshPages();
				break;
			// Any unlisted name, the cash-in panel's included, shows cash in.
			default:
				CashInContainer.SetActive(true);
				CashOutContainer.SetActive(false);
				HistoryContainer.SetActive(false);
				break;
			}
		}
	}
}
