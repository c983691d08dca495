/*
 * Drives the cash-out form. The user picks a payment type, enters a sum within the cashier limits
 * and balance, and gives either a card number and cardholder or a phone number. Dialogs report
 * back through overridden BaseCashbox callbacks, which validate the input and call CheckSteps to
 * enable apply. Apply sends a card or non-card payout request. It then refreshes balance,
 * settings, bonuses and user info in turn, and switches the cashbox to history. The chosen payment
 * type is saved on destroy and restored on start.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Core.Server;
using Core.Server.Response.Cashier;
using UnitySlot;
using System;
using UnityEngine;

namespace UI.Cashbox
{
	public class CashOutController : BaseCashbox
	{
		public CashboxController cashboxController;

		public UILabel sumLabel;

		public UILabel numberLabel;

		public UILabel cardholderLabel;

		public UILabel requisitesLabel;

		public List<UIToggle> toggles;

		public GameObject cardholderContainer;

		public GameObject requisitesContainer;

		public GameObject numberContainer;

		public UILabel profileFilledLabel;

		public UILabel emailConfirmLabel;

		public UIToggle acceptAgreementCheckbox;

		public UIButton applyButton;

		private SessionData sessionData;

		private bool isEmailConfirmed;

		private bool isProfileFilled;

		private bool isSumEntered;

		private bool isCardNumberEntered;

		private bool isPhoneNumberEntered;

		private bool isCardholderEntered;

		private PaymentType currentPaymentType;

		private int sum;

		/// <summary>
		/// The account Balance; OnApplyClick compares it with balanceActual to decide whether to
		/// show a warning.
		/// </summary>
		private double balance;

		/// <summary>
		/// ActualBalance caps the payout; it is re-read from the session before every sum check.
		/// </summary>
		private double balanceActual;

		private double minOutSum;

		private double maxOutSum;

		/// <summary>
		/// The tmp fields keep each type's entries, so switching type and back puts them on the
		/// labels again.
		/// </summary>
		private string tmpCardholder = string.Empty;

		private string tmpCardNumber = string.Empty;

		private string tmpPhoneNumber = string.Empty;

		/// <summary>
		/// The method code sent with the payout, "cc", "qiwi" or "sms", set in TogglePaymentType.
		/// </summary>
		private string methodType = string.Empty;

		/// <summary>
		/// The shortened card or phone number, filled just before the request is sent.
		/// </summary>
		private string number = string.Empty;

		private string cardholder = string.Empty;

		private void Start()
		{
			sessionData = SessionData.Instance;
			balance = sessionData.UserData.Account.Balance;
			balanceActual = sessionData.UserData.Account.ActualBalance;
			// Restores the last payment type. The saved int indexes toggles directly, so the list
			// must be ordered like the PaymentType values.
			SetActiveToggle();
			CheckProfileFilled();
			CheckConfirmedEmail();
			if (acceptAgreementCheckbox != null)
			{
				acceptAgreementCheckbox.startsActive = sessionData.IsAcceptAgreement;
			}
			// Stays disabled until CheckSteps finds every step done.
			applyButton.isEnabled = false;
			// Removed in OnDestroy; the handler rechecks agreement and profile when the settings
			// popup closes.
			EventMessenger.Instance.AddListener("cashOut_settingsPopupClosed", OnSettingsPopupClosed);
		}

		private void CheckConfirmedEmail()
		{
			isEmailConfirmed = sessionData.UserData.Profile.UserContact.IsEmailConfirmed;
			SetEmailConfirmedStatus();
			// When not confirmed locally, fetches the profile once and updates the label only if
			// it has since become confirmed.
			if (!isEmailConfirmed)
			{
				ServerHelper.GetUserProfile(delegate
				{
					isEmailConfirmed = sessionData.UserData.Profile.UserContact.IsEmailConfirmed;
					if (isEmailConfirmed)
					{
						SetEmailConfirmedStatus();
					}
				});
			}
		}

		private void SetEmailConfirmedStatus()
		{
			if (isEmailConfirmed)
			{
				emailConfirmLabel.text = Constants.EmailConfirmed;
				emailConfirmLabel.color = Color.green;
			}
			else
			{
				emailConfirmLabel.text = Constants.EmailNotConfirmed;
				emailConfirmLabel.color = Color.red;
			}
		}

		private void OnDestroy()
		{
			EventMessenger.Instance.RemoveListener("cashOut_settingsPopupClosed", OnSettingsPopupClosed);
			// Saved as an int so that SetActiveToggle can select the same toggle next time.
			sessionData.CashOutSelectedItem = (int)currentPaymentType;
		}

		private void SetActiveToggle()
		{
			int cashOutSelectedItem = sessionData.CashOutSelectedItem;
			UIToggle uIToggle = toggles[cashOutSelectedItem];
			uIToggle.value = true;
			TogglePaymentType((PaymentType)cashOutSelectedItem);
		}

		public void OnOpenProfileSettings()
		{
			// Stores tab 1 under "SettingsActiveTab" before opening the Setting popup; the
			// agreement button stores 2.
			GamePrefs.Add("SettingsActiveTab", 1);
			PopupManager.Open("Setting");
		}

		public void OnOpenUserAgreementSettings()
		{
			GamePrefs.Add("SettingsActiveTab", 2);
			PopupManager.Open("Setting");
		}

		public void OnOpenEmailConfirm()
		{
			if (isEmailConfirmed)
			{
				return;
			}
			// Users flagged for registration get the registration popup in billing mode; the
			// others get a confirmation email request with a toast on success or on server error.
			if (session.ShowRegisterPopup)
			{
				session.RegistrationPopupType = RegistrationType.Billing;
				PopupManager.Open("RegistrationPopup");
			}
			else
			{
				ServerHelper.SendRequest(new Core.Server.Request.EmailConfirmRequest(), delegate
				{
					PhoneUtils.ShowToast(Constants.EmailConfirmSuccess, true);
				}, delegate
				{
					PhoneUtils.ShowToast(Constants.ServerError, true);
				});
			}
		}

		private bool IsCreditCardPayment()
		{
			return currentPaymentType.Equals(PaymentType.CreditCard);
		}

		private void OnSettingsPopupClosed()
		{
			acceptAgreementCheckbox.value = sessionData.IsAcceptAgreement;
			CheckProfileFilled();
			CheckSteps();
		}

		public override void TogglePaymentType(PaymentType paymentType)
		{
			currentPaymentType = paymentType;
			// Card payments show the number and cardholder fields; every other type shows only the
			// requisites field.
			numberContainer.SetActive(IsCreditCardPayment());
			cardholderContainer.SetActive(IsCreditCardPayment());
			requisitesContainer.SetActive(!IsCreditCardPayment());
			// Labels are refilled from the tmp values, so entries survive switching to another
			// type and back.
			numberLabel.text = ((!IsCreditCardPayment()) ? string.Empty : StringUtil.FormatCreditCard(tmpCardNumber));
			cardholderLabel.text = ((!IsCreditCardPayment()) ? string.Empty : tmpCardholder);
			requisitesLabel.text = ((!IsCreditCardPayment()) ? StringUtil.FormatMobile(tmpPhoneNumber) : string.Empty);
			switch (paymentType)
			{
			case PaymentType.CreditCard:
				methodType = "cc";
				break;
			case PaymentType.QIWI:
				methodType = "qiwi";
				break;
			case PaymentType.Mobile:
				methodType = "sms";
				break;
			// An unlisted type falls back to "cc", the same as a credit card.
			default:
				methodType = "cc";
				break;
			}
			// Rechecked here because the required entries differ by type.
			CheckSteps();
		}

		private List<string> GetCreditCards()
		{
			// Saved cards come from RebillNumbers of the "cc" settings entry.
			return Core.Server.SessionData.Instance.CashierSettingsDictionary["cc"].RebillNumbers;
		}

		private string GetPaymentTypeAbbr()
		{
			// Anything that is neither card nor QIWI maps to "sms"; this key selects the
			// CashierSettingsDictionary entry.
			return IsCreditCardPayment() ? "cc" : (currentPaymentType.Equals(PaymentType.QIWI) ? "qiwi" : "sms");
		}

		private CashierSettingData GetCashierSettings()
		{
			return Core.Server.SessionData.Instance.CashierSettingsDictionary[GetPaymentTypeAbbr()];
		}

		/// <summary>
		/// The upper limit is the smaller of actual balance and the type's maximum, and a payout is
		/// possible when it reaches the minimum. With min 100, max 15000 and actual 500.7, the
		/// limit is 500.7, so the message offers 100 to 500. With actual 50, the not-enough-money
		/// text with the minimum is returned. It also updates minOutSum, maxOutSum and
		/// balanceActual.
		/// </summary>
		private string GetCashOutSumMessage(out bool isCashOutEnable)
		{
			isCashOutEnable = false;
			CashierSettingData cashierSettings = GetCashierSettings();
			minOutSum = cashierSettings.CashoutRange.Min;
			maxOutSum = cashierSettings.CashoutRange.Max;
			balanceActual = sessionData.UserData.Account.ActualBalance;
			double num = Math.Min(balanceActual, maxOutSum);
			string result = string.Format(Constants.CashBoxOutNotEnoughMoney, StringUtil.FormatMoney(minOutSum, true));
			if (num >= minOutSum)
			{
				isCashOutEnable = true;
				result = string.Format(Constants.CashboxEnterOtherSumMessage, StringUtil.FormatMoney(Math.Floor(minOutSum), true), StringUtil.FormatMoney(Math.Floor(num), true));
			}
			return result;
		}

		private bool IsCardholderValid(string _cardholder)
		{
			// Length is checked after trimming but before hyphens become spaces, and anything over
			// 26 characters fails. The case-insensitive pattern accepts a two-word name whose
			// first word has at least three letters and second at least two, e.g. "Anna Lee". It
			// also accepts apostrophe forms and three-part forms with a dot after the middle word.
			_cardholder = _cardholder.Trim();
			if (_cardholder.Length > 26)
			{
				return false;
			}
			_cardholder = _cardholder.Replace("-", " ");
			return Regex.IsMatch(_cardholder, "^([a-z]{1,1}[']*[a-z]{2,}[\\s][a-z]{2,}[\\.][\\s][a-z]{2,})|([a-z]{2,}[\\s][a-z]{2,}[\\.][\\s][a-z]{1,1}[']*[a-z]{2,})|([a-z]{1,1}[']*[a-z]{2,}[\\s][a-z]{2,})|([a-z]{1,1}[a-z]{2,}[\\s][a-z]{1,1}['][a-z]{2,})", RegexOptions.IgnoreCase);
		}

		public void OnEnterSum()
		{
			bool isCashOutEnable;
			string cashOutSumMessage = GetCashOutSumMessage(out isCashOutEnable);
			// The sum prompt appears only when a payout is possible; otherwise an info box shows
			// the limit text.
			if (isCashOutEnable)
			{
				ShowSumPopup(cashOutSumMessage);
			}
			else
			{
				NativeDialogs.Instance.ShowMessageBox(string.Empty, cashOutSumMessage, new string[1] { Constants.DialogOkayButton }, false, OnMessageBoxCanceledAction);
			}
		}

		public override void OnEnterSumAction(string value, string button)
		{
			OnEnterSumActionEnd(value, button);
		}

		private void OnEnterSumActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				int result = 0;
				// Unparseable input leaves 0, which fails the range check whenever the minimum is
				// above 0.
				int.TryParse(value, out result);
				CashierSettingData cashierSettings = GetCashierSettings();
				balanceActual = sessionData.UserData.Account.ActualBalance;
				// Uses the same cap as GetCashOutSumMessage. With min 100, max 15000 and actual
				// 2000, an entry of 5000 is rejected and the prompt reopens, while 1500 is stored
				// in sum and shown.
				double num = ((balanceActual > cashierSettings.CashoutRange.Max) ? cashierSettings.CashoutRange.Max : balanceActual);
				if ((double)result < cashierSettings.CashoutRange.Min || (double)result > num)
				{
					PhoneUtils.ShowToast(Constants.CashBoxOutSumErrorMessage, true);
					string message = string.Format(Constants.CashboxEnterOtherSumMessage, StringUtil.FormatMoney(cashierSettings.CashoutRange.Min, true), StringUtil.FormatMoney(num, true));
					ShowSumPopup(message);
				}
				else
				{
					sum = result;
					sumLabel.text = StringUtil.FormatMoney(result, false);
				}
			}
			// Worked out from the label, so a cancelled or rejected entry still counts an earlier
			// valid sum as entered.
			isSumEntered = (sumLabel.text.Length > 0);
			CheckSteps();
		}

		public void OnEnterRequsites()
		{
			// Card payments ask for the cardholder; the others open the phone picker or the phone
			// input.
			if (IsCreditCardPayment())
			{
				OnEnterCardholder();
			}
			else
			{
				OnSelectNumber();
			}
		}

		public void OnEnterCardholder()
		{
			bool isCashOutEnable;
			string cashOutSumMessage = GetCashOutSumMessage(out isCashOutEnable);
			if (isCashOutEnable)
			{
				ShowCardholderPopup(cardholderLabel.text);
			}
			else
			{
				NativeDialogs.Instance.ShowMessageBox(string.Empty, cashOutSumMessage, new string[1] { Constants.DialogOkayButton }, false, OnMessageBoxCanceledAction);
			}
		}

		public override void OnEnterCardholderAction(string value, string button)
		{
			OnEnterCardholderActionEnd(value, button);
		}

		private void OnEnterCardholderActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// Removes leading and trailing whitespace and collapses inner runs to one space,
				// so "  anna   lee " becomes "anna lee".
				value = Regex.Replace(value, "^\\s+|\\s+$|\\s+(?=\\s)", string.Empty);
				if (string.IsNullOrEmpty(value) || !IsCardholderValid(value))
				{
					PhoneUtils.ShowToast(Constants.DefaultErrorMessage, true);
					// An invalid name reopens the prompt with the cleaned text, so the user can
					// edit it.
					ShowCardholderPopup(value);
				}
				else
				{
					// Stored in upper case; this value is sent as the cardholder with a card
					// payout.
					cardholder = value.ToUpper();
					cardholderLabel.text = cardholder;
					tmpCardholder = cardholder;
					isCardholderEntered = value.Length > 0;
					CheckSteps();
				}
			}
		}

		public override void OnEnterCardNumberAction(string value, string button)
		{
			OnEnterCardNumberActionEnd(value, button);
		}

		private void OnEnterCardNumberActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				string text = StringUtil.FormatCreditCard(value);
				// A null from FormatCreditCard is taken as an invalid number, which shows a toast
				// and reopens the input.
				if (text == null)
				{
					PhoneUtils.ShowToast(Constants.DefaultErrorMessage, true);
					ShowCardNumber(OnEnterCardNumberAction);
				}
				else
				{
					tmpCardNumber = text;
					numberLabel.text = text;
				}
			}
			// Recomputed even on cancel, from the card number last accepted.
			isCardNumberEntered = tmpCardNumber.Length > 0;
			CheckSteps();
		}

		public override void OnAddMobileAction(string value, string button)
		{
			OnAddMobileActionEnd(value, button);
		}

		private void OnAddMobileActionEnd(string value, string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				string text = StringUtil.FormatMobile(value);
				if (string.IsNullOrEmpty(text))
				{
					PhoneUtils.ShowToast(Constants.PhoneFieldError, true);
					ShowPhoneNumber();
				}
				else
				{
					// A valid new phone is added to the session's mobiles, so later pickers offer
					// it.
					Core.Server.SessionData.Instance.AddMobile(text);
					tmpPhoneNumber = text;
					requisitesLabel.text = StringUtil.FormatMobile(text);
					isPhoneNumberEntered = true;
					CheckSteps();
				}
			}
		}

		private void OnMessageBoxCanceledAction(string value)
		{
			LogUtil.D("CashOutController: [OnMessageBoxCanceledAction]");
		}

		public override string[] GetPickerItems()
		{
			string[] result;
			if (IsCreditCardPayment())
			{
				// Card type lists the saved rebill card numbers; other types copy the session's
				// mobiles into an array.
				List<string> creditCards = GetCreditCards();
				result = creditCards.ToArray();
			}
			else
			{
				List<string> list = new List<string>(Core.Server.SessionData.Instance.Mobiles);
				result = list.ToArray();
			}
			return result;
		}

		public void OnSelectNumber()
		{
			if (IsCreditCardPayment())
			{
				ShowCardNumber(OnEnterCardNumberAction);
				return;
			}
			string[] pickerItems = GetPickerItems();
			// With no saved numbers, the user goes straight to entering a new one.
			if (pickerItems.Length == 0)
			{
				ShowPhoneNumber();
			}
			else
			{
				// The preselected index is -1 when the label text is not among the items.
				ShowNumberPicker(pickerItems, Array.IndexOf(pickerItems, numberLabel.text), Constants.DialogMobileTitleLbl, Constants.DialogAddButton);
			}
		}

		public override void OnNumberSelectedAction(string value)
		{
			tmpPhoneNumber = value;
			// A picker choice counts as entered whenever the chosen value is non-empty.
			isPhoneNumberEntered = tmpPhoneNumber.Length > 0;
			requisitesLabel.text = StringUtil.FormatMobile(value);
			CheckSteps();
		}

		public void OnApplyClick()
		{
			// When the actual balance is below the account balance, the user must confirm a
			// warning first; otherwise the request proceeds as if OK were pressed.
			if (balanceActual < balance)
			{
				string message = Constants.CashboxOutWarningMessage;
				NativeDialogs.Instance.ShowMessageBox(string.Empty, message, new string[2]
				{
					Constants.DialogOkayButton,
					Constants.DialogCancelButton
				}, false, OnSendOutRequest);
			}
			else
			{
				OnSendOutRequestEnd(Constants.DialogOkayButton);
			}
		}

		private void OnSendOutRequest(string button)
		{
			OnSendOutRequestEnd(button);
		}

		private void OnSendOutRequestEnd(string button)
		{
			if (button.Equals(Constants.DialogOkayButton))
			{
				// Disabled at once so that a second tap cannot send another request; OnOutSuccess
				// clears the sum, so the button stays off afterwards.
				applyButton.isEnabled = false;
				if (IsCreditCardPayment())
				{
					// Only the shortened number is sent; card payouts also carry the cardholder
					// name.
					number = StringUtil.ShortCreditCard(tmpCardNumber);
					ServerHelper.CashierOutVisa(methodType, number, sum, sessionData.Currency, cardholder, delegate
					{
						OnOutSuccess();
					});
				}
				else
				{
					number = StringUtil.ShortMobile(tmpPhoneNumber);
					ServerHelper.CashierOut(methodType, number, sum, sessionData.Currency, delegate
					{
						OnOutSuccess();
					});
				}
			}
			else
			{
				// Cancelling the warning closes the system popup.
				PopupManager.CloseSystemPopup();
			}
		}

		private void OnOutSuccess()
		{
			// Keeps the system popup open through the refresh chain, which runs in order: balance,
			// settings for the current type, bonuses, user info and top bar, then the first
			// history page. RedirectToHistory finally closes the popup.
			PopupManager.OpenSystemPopup();
			sumLabel.text = string.Empty;
			isSumEntered = false;
			CheckSteps();
			NativeDialogs.Instance.ShowMessageBox(string.Empty, Constants.CashboxMessageOutSuccess, new string[1] { Constants.DialogOkayButton }, false, delegate
			{
			});
			ServerHelper.GetBalance(delegate
			{
				balance = sessionData.UserData.Account.Balance;
				balanceActual = sessionData.UserData.Account.ActualBalance;
				ServerHelper.GetCashierSettings(GetPaymentTypeAbbr(), delegate
				{
					ServerHelper.GetBonuses(delegate
					{
						NotificationCenter.Instance.CancelWelcomeNotif();
						ServerHelper.GetUserInfo(delegate
						{
							TopBar.Instance.Refresh(true);
							ServerHelper.CashierFullHistory(1, RedirectToHistory);
						});
					});
				});
			});
		}

		private void RedirectToHistory()
		{
			// Broadcasts only when a listener is registered for the event.
			if (EventMessenger.Instance.IsEventExist("allHistoryRefreshed"))
			{
				EventMessenger.Instance.Broadcast("allHistoryRefreshed");
			}
			PopupManager.CloseSystemPopup();
			// Switching to history also refreshes the history pages there.
			cashboxController.SwitchContainer("HistoryContainer");
		}

		private bool CheckStep2()
		{
			// Card payouts need sum, card number and cardholder; the other types need sum and
			// phone.
			return (IsCreditCardPayment() ? (isSumEntered && isCardNumberEntered && isCardholderEntered) : (isSumEntered && isPhoneNumberEntered));
		}

		private bool CheckStep3()
		{
			return CheckStep2() && CheckProfileFilled() && sessionData.IsAcceptAgreement;
		}

		private void CheckSteps()
		{
			// CheckStep3 already includes CheckStep2, so apply needs the entries, a filled profile
			// and an accepted agreement.
			applyButton.isEnabled = (CheckStep2() && CheckStep3());
		}

		/// <summary>
		/// Also recolours the profile label, so every CheckSteps call refreshes it.
		/// </summary>
		private bool CheckProfileFilled()
		{
			bool flag = !string.IsNullOrEmpty(sessionData.FirstName) && !string.IsNullOrEmpty(sessionData.LastName);
			if (flag)
			{
				profileFilledLabel.text = Constants.ProfileFilled;
				profileFilledLabel.color = Color.green;
			}
			else
			{
				profileFilledLabel.text = Constants.ProfileNotFilled;
				profileFilledLabel.color = Color.red;
			}
			return flag;
		}
	}
}
