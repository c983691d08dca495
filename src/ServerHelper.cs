/*
 * Static gateway between the game client and the slot server. Most public methods build a request
 * and send it through one of three generic senders at the bottom (SendRequest<T>, GameRequest<T>
 * and the untyped SendRequest); file downloads go straight through SlotsServerClient. On success,
 * the decoded data is written into the shared SessionData instance or the GameState objects before
 * the caller's callback runs. Game methods add winnings onto CurrentGame.TotalWinScore and set
 * session.TempUserBalance. In offline mode, Spin and both double games compute their results
 * locally after a short coroutine delay. Account calls chain: LoadUserData runs GetUserData then
 * GetUserInfo, which may start LoadBonusProperty, which then calls GetBonuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP;
using Core.Server;
using Core.Server.Entity;
using Core.Server.http;
using Core.Server.http.impl;
using Core.Server.Request;
using Core.Server.Request.Game;
using Core.Server.Response;
using Core.Server.Response.Game;
using Core.Server.Response.Game.Fruit;
using Core.Server.Response.User;
using Core.Server.Response.Cashier;
using Slots.Server;
using Newtonsoft.Json;
using UnitySlot;
using UnityEngine;
using Newtonsoft.Json.Linq;
using CurrentGame = UnitySlot.CurrentGameState;

public static class ServerHelper {
	/// <summary>
	/// HTTP "Service Unavailable" status; GetFreeGameHandler compares error.State against it to
	/// decide whether to call its error callback.
	/// </summary>
	private static short ServerUnavailable = 503;
	/// <summary>
	/// The reference is read once when the class is initialised, so every method here works on that
	/// same SessionData object.
	/// </summary>
	private static SessionData session = SessionData.Instance;

	/// <summary>
	/// Shared by both typed senders when they deserialize response bodies, so any change to these
	/// settings affects every later decode.
	/// </summary>
	public static CustomJsonSerializerSettings jsonSettings = new CustomJsonSerializerSettings();

	/// <summary>
	/// Personal data is fetched first, then account info, and the listener fires only after both
	/// succeed. Both error handlers are empty, so if either request fails the listener is never
	/// called.
	/// </summary>
	public static void LoadUserData(Action listener = null)
	{
		GetUserData(() =>
			{
				GetUserInfo(() =>
					{
						if (listener != null)
							listener();
					});
			});
	}

	/// <summary>
	/// The listener runs even when the response has no personal info. A failed request is swallowed
	/// and the listener is not called.
	/// </summary>
	public static void GetUserData(Action listener)
	{
		SendRequest<UserData>(new UserDataRequest(), data =>
			{
				var personalInfo = data.PersonalInfo;
				if (personalInfo != null)
				{
					session.FillPersonalData(personalInfo);

					// Adds the mobile exactly as the server sent it; GetUserInfo later adds the
					// contact-list numbers after FormatMobile.
					session.AddMobile(personalInfo.Mobile);
				}

				listener();
			},
		                      error =>
			{});
	}

	/// <summary>
	/// Replaces the whole session.UserData. GetBalance and GetUserProfile later write into parts of
	/// that object, so they rely on this method having filled it.
	/// </summary>
	public static void GetUserInfo(Action listener)
	{
		SendRequest<UserInfoData>(new UserInfoRequest(), data =>
			{
				session.UserData = data;

				// Upper-casing makes the check case-insensitive: "usd" becomes "USD" and sets
				// IsUSD to true, while "RUB" leaves it false.
				var currency = data.Account.Currency.Code.ToUpper();

				session.IsUSD = !string.IsNullOrEmpty(currency) && currency.Equals("USD");

				foreach (var mobile in session.UserData.Profile.UserContact.MobileList)
					session.AddMobile(mobile.FormatMobile());

				// Bonus popup texts are loaded once per session, when the dictionary is missing or
				// empty. This must come after IsUSD is set, because LoadBonusProperty chooses its
				// file from that flag.
				if (session.BonusPopups == null || session.BonusPopups.Count == 0)
					LoadBonusProperty();

				listener();
			},
		                      error =>
			{});
	}

	/// <summary>
	/// The helper's list is cleared before AddRange, so it mirrors only the latest server list
	/// rather than growing with each call.
	/// </summary>
	public static void GetBonuses(Action listener = null)
	{
		SendRequest<BonusData>(new BonusRequest(), data =>
			{
				session.UserBonuses = data;
				BonusDataHelper.Instance.ClearAvailableBonuses();
				BonusDataHelper.Instance.GetAvailableBonuses().AddRange(data.AvailableBonuses);

				// Notifications are scheduled for the available bonuses first and then all removed
				// when the user has notifications off. The net effect of that order is no pending
				// notifications.
				NotificationCenter.Instance.ScheduleNotification(session.UserBonuses.AvailableBonuses);

				if (!session.IsShowNotification)
					NotificationCenter.Instance.RemoveAllNotification();

				if (listener != null)
					listener();
			},
		                      error =>
			{});
	}

	/// <summary>
	/// Replaces only the Account part of session.UserData, leaving profile and other data as they
	/// were.
	/// </summary>
	public static void GetBalance(Action listener = null)
	{
		SendRequest<BalanceData>(new BalanceRequest(), data =>
			{
				session.UserData.Account = data.Account;

				if (listener != null)
					listener();
			},
		                         error =>
			{});
	}

	/// <summary>
	/// BirthDate must have a value: reading .Value on an empty nullable throws
	/// InvalidOperationException before anything is sent. A date such as 7 March 1990 is sent as
	/// "1990-03-07", and the mobile is reduced with ShortMobile. Failures go to OnErrorRequest.
	/// </summary>
	public static void SaveUserData(Action listener)
	{
		var request = new SetUserDataRequest
		{
			LastName = session.LastName,
			FirstName = session.FirstName,
			MiddleName = session.MiddleName,
			Sex = session.Sex.ToString(),
			BirthDate = session.BirthDate.Value.ToString("yyyy-MM-dd"),
			Country = session.Country,
			City = session.City,
			Address = session.Address,
			ZipCode = session.ZipCode,
			Mobile = session.Mobile.ShortMobile(),
			GoodTime = session.GoodTime
		};

		SendRequest(request, listener, OnErrorRequest);
	}

	/// <summary>
	/// After the change succeeds, the profile is re-fetched so session.UserData.Profile reflects
	/// the new email; the listener waits for that second request. errorListener is called without a
	/// null check, so callers must pass one.
	/// </summary>
	public static void ChangeEmail(string email, Action listener, Action<ErrorData> errorListener)
	{
		SendRequest<ChangeEmailResponse>(new ChangeEmailRequest(email), data =>
			{
				GetUserProfile(() =>
					{
						if (listener != null)
							listener();
					});
			}, error =>
			{
				errorListener(error);
			});
	}

	/// <summary>
	/// Reports the outcome as true or false through a listener that must not be null. When the
	/// network check blocks the request, the listener is not invoked at all.
	/// </summary>
	public static void ChangeReferrer(string referrer, Action<bool> listener)
	{
		SendRequest(new ChangeReferrerRequest(referrer), () =>
            {
                listener.Invoke(true);
            }, error =>
            {
                listener.Invoke(false);
            });
	}

	/// <summary>
	/// Same true/false reporting as ChangeReferrer; the listener is required and is not called when
	/// the request is blocked for lack of network.
	/// </summary>
	public static void ChangeTransactionId(string transactionId, Action<bool> listener)
	{
		SendRequest(new ChangeTransactionIdRequest(transactionId), () =>
        {
            listener.Invoke(true);
        }, error =>
        {
            listener.Invoke(false);
        });
	}

	/// <summary>
	/// Replaces only the profile inside session.UserData; errors are ignored and the listener is
	/// skipped.
	/// </summary>
	public static void GetUserProfile(Action listener = null)
	{
		SendRequest<UserProfile>(new UserProfileRequest(), data =>
			{
				session.UserData.Profile = data;

				if (listener != null)
					listener();
			},
		                         error =>
			{});
	}

	/// <summary>
	/// Replaces the whole settings dictionary. On failure, an error box is shown whose button
	/// closes every popup, and then the optional errorCallback runs.
	/// </summary>
	public static void GetCashierFullSettings(Action callback, Action errorCallback = null)
	{
		SendRequest<IDictionary<string, CashierSettingData>>(new CashierSettingsRequest(), data =>
			{
				session.CashierSettingsDictionary = data;
				if (callback != null)
					callback();
			},
		                                                     error =>
			{
				// The dialog's button handler ignores its argument and simply closes all popups.
				NativeDialogs.Instance.ShowMessageBox(Constants.TitleError, string.Empty, new [] { Constants.DialogOkayButton }, false, (v1) => PopupManager.CloseAllPopups());
				if (errorCallback != null)
					errorCallback();
			});
	}

	/// <summary>
	/// Writes one entry keyed by SysName, overwriting any earlier one. This relies on
	/// session.CashierSettingsDictionary already existing, for example from GetCashierFullSettings.
	/// The listener must not be null.
	/// </summary>
	public static void GetCashierSettings(string SysName, Action listener)
	{
		var request = new CashierSettingRequest
		{
			SysName = SysName,
			Currency = SessionData.Instance.Currency
		};

		SendRequest<CashierSettingData>(request,
		                                data =>
			{
				session.CashierSettingsDictionary[SysName] = data;
				listener();
			},
		                                error =>
			{});
	}

	/// <summary>
	/// Sends a withdrawal. On success, the number is stored as a mobile when the method type is
	/// "qiwi" or "mk". On failure with error data, the server message or the generic one is shown
	/// as a toast and logged.
	/// </summary>
	public static void CashierOut(string methodType, string number, int sum, string currency, Action listener = null)
	{
		var request = new CashierOutRequest
		{
			MethodType = methodType,
			Number = number,
			Sum = sum,
			Currency = currency
		};

		SendRequest(request,
		            () =>
			{
				// The comparison is exact and case-sensitive; any other method type leaves the
				// stored mobiles unchanged.
				if (methodType.Equals("qiwi") || methodType.Equals("mk"))
					session.AddMobile(number);

				if (listener != null)
					listener();
			},
		            error =>
			{
				if (error != null)
				{
					var message = ErrorMessage(error);
					PhoneUtils.ShowToast(message, true);
					LogUtil.D("===>>>" + message);
				}
			});
	}

	/// <summary>
	/// Same flow as CashierOut with a card holder name added, except that the failure path closes
	/// the system popup first and no mobile is recorded on success.
	/// </summary>
	public static void CashierOutVisa(string methodType, string number, int sum, string currency, string cardholder, Action listener = null)
	{
		var request = new CashierOutVisaRequest
		{
			MethodType = methodType,
			Number = number,
			Sum = sum,
			Currency = currency,
			Cardholder = cardholder
		};

		SendRequest(request,
		            () =>
			{
				if (listener != null)
					listener();
			},
		            error =>
			{
				if (error != null)
				{
					PopupManager.CloseSystemPopup();
					var message = ErrorMessage(error);
					PhoneUtils.ShowToast(message, true);
					LogUtil.D("===>>>" + message);
				}
			});
	}

	/// <summary>
	/// Requests one page of four history entries for the session currency, with an empty operation
	/// filter. On success, the stored list and page count are replaced.
	/// </summary>
	public static void CashierFullHistory(int page, Action listener)
	{
		var request = new CashierFullHistoryRequest
		{
			Page = page,
			PageSize = 4,
			OpSysName = string.Empty,
			Currency = session.Currency
		};

		SendRequest<CashierFullHistoryData>(request,
		                                    response =>
			{
				session.CashierFullList = response.HistoryItems;
				session.HistoryPagesCount = response.PagesCount;
				if (listener != null)
					listener();
			},
		                                    error =>
			{
				// ErrorMessage copes with a null error, so this path needs no null check of its
				// own, unlike CashierOut.
				var message = ErrorMessage(error);
				PhoneUtils.ShowToast(message, true);

				PopupManager.CloseAllPopups();

				LogUtil.D("===>>>" + message);
			});
	}

	/// <summary>
	/// The error's common message, or the generic one when the error carries none.
	/// </summary>
	private static string ErrorMessage(ErrorData error)
	{
		return error != null && error.CommonErrDesc != null ? error.CommonErrDesc.Message : Constants.UnknownServerError;
	}

	/// <summary>
	/// Deletes a pending withdrawal by id. Failures are only logged and close the system popup; the
	/// listener is skipped.
	/// </summary>
	public static void DeleteOutCashier(string id, Action listener)
	{
		var request = new DeleteOutCashierRequest(id);
		SendRequest(request, () =>
			{
				if (listener != null)
					listener();
			},
		            error =>
			{
				LogUtil.D(">>>>>>>>>>>>>>Handling error");
				LogUtil.D(error != null ? error.ToString() : "error data is null.");

				PopupManager.CloseSystemPopup();
			});
	}

	/// <summary>
	/// Fetches the bonus description file matching the account currency and rebuilds
	/// session.BonusPopups from it.
	/// </summary>
	public static void LoadBonusProperty()
	{
		var request = new DownloadFileRequest(session.IsUSD ? "http://static.gameserver.example/mobile/bonus/bonus_info_usd_u_v2_localized.properties" : "http://static.gameserver.example/mobile/bonus/bonus_info_rub_u_v2_localized.properties");
		SlotsServerClient.Instance.SendDownloadTextFileRequest(request, response =>
			{
				// The dictionary is replaced before the body is checked. An empty body therefore
				// leaves an empty dictionary, and GetBonuses is not called.
				session.BonusPopups = new Dictionary<string, BonusInfo>();
				var body = response.GetBodyAsText();
				if (!string.IsNullOrEmpty(body))
				{
					// Each non-empty line must read key=json. Only the text between the first and
					// second '=' is parsed, so the JSON value must not contain '='.
					var props = body.Split(new [] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (var str in props)
					{
						var keyValue = str.Split(new [] { '=' });
						// "Default" is removed from the key, so a line "welcomeDefault={...}" is
						// stored under "welcome". Keys must stay unique after removal, since
						// Dictionary.Add throws on a duplicate.
						var key = keyValue[0].Replace("Default", string.Empty);
						var value = new BonusInfo(key, JObject.Parse(keyValue[1]));
						session.BonusPopups.Add(key, value);
					}
					// Bonuses are requested only after the popup descriptions exist, so the bonus
					// list can be matched to its texts.
					GetBonuses();
				}

			},
		                                           error =>
			{
				LogUtil.D(">>>>>>>>>>>>>>Handling error");
				LogUtil.D(error != null ? error.ToString() : "error data is null.");
			});
	}

	/// <summary>
	/// Downloads bytes and passes them to success. A response with a null binary body is only
	/// logged; neither success nor failed is called in that case. A request error calls failed.
	/// </summary>
	public static void Download(string url, Action<Byte[]> success, Action failed)
	{
		LogUtil.D(string.Format("[ServerHelper] download file by url [{0}]", url));

		var request = new DownloadFileRequest(url);
		
		SlotsServerClient.Instance.SendDownloadBinaryFileRequest(request,
		                                                              (response, u) =>
			{
				var result = response.GetBodyAsBinary();
				if (result != null)
				{
					LogUtil.D(string.Format("[ServerHelper] successful download file by url [{0}]", url));
					if (success != null)
						success(result);
				}
				else
					LogUtil.D(string.Format("Error load image by url [{0}]", u));
			},
		                                                              error =>
			{
				LogUtil.D(">>>>>>>>>>>>>>Handling error");
				LogUtil.D(error != null ? error.ToString() : "error data is null.");

				if (failed != null)
					failed();
			});
	}

	/// <summary>
	/// Saves the downloaded bytes under Application.temporaryCachePath, using the text after the
	/// last '/' of the URL as the file name.
	/// </summary>
	private static void Download(string url)
	{
		LogUtil.D(string.Format("[ServerHelper] download file by url [{0}]", url));

		var request = new DownloadFileRequest(url);
		SlotsServerClient.Instance.SendDownloadBinaryFileRequest(request, (response, u) =>
			{
				var result = response.GetBodyAsBinary();
				if (result != null)
				{
					LogUtil.D(string.Format("[ServerHelper] successful download file by url [{0}]", url));
					// For "…/img/a.png" the file name is "a.png". File.Create overwrites an
					// existing file of that name.
					var filename = u.Substring(u.LastIndexOf("/") + 1);
					var path = Application.temporaryCachePath + "/" + filename;
					using (var fs = System.IO.File.Create(path))
					{
						fs.Write(result, 0, result.Length);
					}
				}
				else
					LogUtil.D(string.Format("Error load image by url [{0}]", u));
			},
		                                                              error =>
			{
				LogUtil.D(">>>>>>>>>>>>>>Handling error");
				LogUtil.D(error != null ? error.ToString() : "error data is null.");
			});
	}

	/// <summary>
	/// Pass-through that hands every callback, including progress, straight to the client.
	/// </summary>
	public static void Download(string url, BaseResponseHandler.OnSuccessRequestUrlDelegate onFinishListener, BaseResponseHandler.OnErrorRequestDelegate onErrorRequestListener, BaseResponseHandler.OnErrorDelegate onErrorListener, BaseResponseHandler.OnConnectionTimedOutDelegate onTimeOutListener, OnDownloadProgressDelegate onProgress)
	{
		var request = new DownloadFileRequest(url);
		SlotsServerClient.Instance.SendDownloadBinaryFileRequest(request, onFinishListener, onErrorRequestListener, onErrorListener, onTimeOutListener, onProgress);
	}

	/// <summary>
	/// success and error are invoked without null checks, so both must be supplied.
	/// </summary>
	public static void SendSupportRequest(string name, string email, string subject, string text, Action success, Action error)
	{
		var request = new SendSupportMessageRequest
		{
			Name = name,
			Email = email,
			Subject = subject,
			Text = text
		};

		SendRequest(request,
		            () => success(),
		            errorData =>
			{
				LogUtil.D(errorData != null ? errorData.ToString() : "error data is null.");
				error();
			});
	}

	/// <summary>
	/// Stores the support subject list; errors are swallowed.
	/// </summary>
	public static void GetSupportSettings(Action listener = null)
	{
		SendRequest<SupportSettingsResponse>(new SupportSettingsRequest(), data =>
			{
				session.SubjectsList = data.Subjects;
				if (listener != null)
					listener();
			},
		                                     error =>
			{});
	}

	/// <summary>
	/// After the fun balance changes, user info is re-fetched so the balance shown is current. Only
	/// then are popups closed and true reported. Failure shows a toast, closes the system popup and
	/// reports false.
	/// </summary>
	public static void UpdateFunBalance(int amount, Action<bool> success = null)
	{
		SendRequest(new FunBalanceRequest(amount),
		            () =>
			{
				GetUserInfo(() =>
					{
						PopupManager.CloseAllPopups();
						if (success != null)
							success(true);
					});
			},
		            errorData =>
			{
				PhoneUtils.ShowToast(Constants.ServerError, true);
				PopupManager.CloseSystemPopup();
				if (success != null)
					success(false);
			});
	}

	/// <summary>
	/// In offline mode the result comes from local storage, chosen by the five-card-double flag and
	/// the request's line count, and is processed after a one-second coroutine hosted on
	/// TopBarDemo. Online, the raw body is kept in LastResponse.
	/// </summary>
	public static void Spin(Action<SpinResponse> callback, Action<ErrorData> errorCallback)
	{
		var request = new SpinRequest();
		if (session.IsOfflineMode)
		{
			var response = OfflineModeStorage.GetSpinData(GameState.CurrentGame.FiveCardDouble, request.Lines);
			TopBarDemo.Instance.StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(() => ProcessSpinResponse(response, callback), 1f));
		}
		else
			GameRequest<SpinResponse>(request,
				(response, source) =>
				{
					GameState.CurrentGame.LastResponse = source;

					ProcessSpinResponse(response, callback);
				},
				(ErrorData error) =>
				{
					GameState.CurrentGame.IsDone = true;
					GameState.CurrentGame.IsError = true;
					// error.ToString() is called unguarded, so this handler expects non-null error
					// data.
					GameState.CurrentGame.LastResponse = error.ToString();

					if (errorCallback != null)
						errorCallback(error);
				});
	}

	/// <summary>
	/// Applies a spin result to the game state. session.Balance is reduced by the bet, and winnings
	/// are added onto TotalWinScore rather than replacing it. With a scatter score of 5 and line
	/// scores [10, 20], TotalWinScore grows by 35.
	/// </summary>
	static void ProcessSpinResponse(SpinResponse response, Action<SpinResponse> callback)
	{
		LogUtil.D(string.Format("[ServerHelper:Spin] => {0}", response.ToString()));
		session.Balance = session.Balance - GameState.CurrentGame.TotalBet;

		GameState.CurrentGame.WinLines = response.WinLines;
		GameState.CurrentGame.WinLinesLength = response.WinLinesLength;
		GameState.CurrentGame.ReelSymbols = response.Symbols;
		GameState.CurrentGame.IsDone = true;
		GameState.CurrentGame.DealerDoubleCard = response.CardForDouble;
		GameState.FreeGame.WildBonus = response.WildBonus;
		GameState.FreeGame.ScatterScore = response.ScatterScore;
			
		// Wild positions start empty for every processed spin.
		GameState.FreeGame.WildPositions = new List<int>();

		if (GameState.FreeGame.ScatterScore > 0d)
			GameState.CurrentGame.TotalWinScore += GameState.FreeGame.ScatterScore;
			
		if (response.WinLines != null && response.WinLines.Count > 0)
		{
			// Scores is read at the same index as WinLines, so it must have at least as many
			// entries. A repeated line number overwrites its score in LinesScore but is still
			// added to the total.
			for (var i = 0; i < response.WinLines.Count; i++)
			{
				if (GameState.CurrentGame.LinesScore.ContainsKey(response.WinLines[i]))
					GameState.CurrentGame.LinesScore[response.WinLines[i]] = response.Scores[i];
				else
					GameState.CurrentGame.LinesScore.Add(response.WinLines[i], response.Scores[i]);

				GameState.CurrentGame.TotalWinScore += response.Scores[i];
			}
		}

		// The queue is rebuilt from each response. Each entry's score array is summed, so [2, 3]
		// becomes 5. A single "preDesignedBonus" super game with symbol 9 is added when any entry
		// exists.
		GameState.CurrentGame.PreDesignedBonusData = new List<CurrentGameState.PreDisignedState>();
		if (response.PreDesignedBonusData != null && response.PreDesignedBonusData.Count > 0)
		{
			foreach (var data in response.PreDesignedBonusData)
			{
				GameState.CurrentGame.PreDesignedBonusData.Add(new CurrentGameState.PreDisignedState
				{
					MidSymbols = data.MidSymbols,
					NewPosition = data.NewPosition,
					Score = data.Score.Sum()
				});
			}
			GameState.CurrentGame.CurrentSuperGames.Add(new BonusGameData { Keyword = "preDesignedBonus", Symbol = 9 });
		}

		// Each configured bonus whose keyword appears in response.AvailableBonusGame is queued as
		// a current super game. AvailableBonusGame must not be null when keywords exist.
		var superGames = GameState.CurrentGame.BonusKeywords;
		if (superGames != null && superGames.Length > 0)
			foreach (var bonus in superGames)
				if (response.AvailableBonusGame.Contains(bonus.Keyword))
					GameState.CurrentGame.CurrentSuperGames.Add(bonus);
		
		// When any super game is pending, free-game state is reset and lives are the count of
		// symbol 9 on the reels minus two: three 9s give 1 life, five give 3.
		if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
		{
			GameState.FreeGame.Clear();
			GameState.FreeGame.Lives = GameState.CurrentGame.ReelSymbols.Count(i => i == 9) - 2;
		}
		
		// Online, the server balance is taken as is. Offline, a temporary balance of 100 with a
		// bet of 10, scatter 0 and scores [5, 15] becomes 110.
		if (session.IsOfflineMode)
		{
			// Offline there is no server balance, so the temporary balance is the previous one
			// minus the bet plus every line score and the scatter score.
			session.TempUserBalance -= GameState.CurrentGame.TotalBet;
			session.TempUserBalance += response.ScatterScore;
			foreach (var score in response.Scores)
				session.TempUserBalance += score;
		}
		else
		{
			session.TempUserBalance = response.Balance;
		}
		
		// Bonus, level and received-bonus data are updated before the callback, so the callback
		// sees the final state.
		session.UpdateBonusData(response.Bonus);
		session.UpdateLevelData(response.Level);
		session.ReceivedBonus = response.ReceivedBonus;

		if (callback != null)
			callback(response);
	}

	/// <summary>
	/// Five-card double: the player picks card cardNum against the dealer's card.
	/// </summary>
	public static void DoubleFiveCardsGameRequest(int cardNum, Action callback)
	{
        // The dealer card is read before ClearLocal, so the forward check compares against the
        // card shown before this round.
        var oldCardIndex = GameState.CurrentGame.DealerDoubleCard;
		GameState.CurrentGame.ClearLocal();

		if (session.IsOfflineMode)
		{
			TopBarDemo.Instance.StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(() =>
				{
					GameState.CurrentGame.IsDoubleWin = OfflineDouble.RBD();
					var response = OfflineDouble.FCD(cardNum);

					ProcessFiveCardDouble(response, cardNum, oldCardIndex, callback);

					// Offline there is no server balance, so the temporary balance is the stored
					// balance plus the current win after doubling.
					session.TempUserBalance = session.Balance + GameState.CurrentGame.TotalWinScore;

					if (callback != null)
						callback();
				}, 0.5f));
		}
		else
			GameRequest<FiveCardsDoubleResponse>(new CardDoubleRequest(cardNum),
				(response, source) =>
				{
					GameState.CurrentGame.LastResponse = source;

					ProcessFiveCardDouble(response, cardNum, oldCardIndex, callback);
					session.TempUserBalance = response.Balance;

					session.UpdateBonusData(response.Bonus);
					session.UpdateLevelData(response.Level);
					
					if (callback != null)
						callback();
				},
				(ErrorData error) =>
				{
					// On error the callback still runs, so the caller can react to IsError.
					// LastResponse is set after the callback, so the callback sees the earlier
					// value.
					GameState.CurrentGame.IsDone = true;
					GameState.CurrentGame.IsError = true;
					if (callback != null)
						callback();
					GameState.CurrentGame.LastResponse = error.ToString();
				});
	}

    /// <summary>
    /// The first card of the response becomes the new dealer card, and cardNum must be a valid
    /// index into the returned cards. Equal IntValue of the chosen and previous dealer card counts
    /// as "forward". A win with different values doubles the win, a forward win keeps it, and a
    /// loss zeroes it: 40 becomes 80, stays 40, or becomes 0.
    /// </summary>
    static void ProcessFiveCardDouble(FiveCardsDoubleResponse response, int cardNum, int oldCardIndex, Action callback)
    {
        GameState.CurrentGame.DoubleCards = response.CardsArray;
        GameState.CurrentGame.IsDone = true;
        GameState.CurrentGame.DealerDoubleCard = response.CardsArray[0];

        var selectedCard = CardDescriptor.FromIndex(GameState.CurrentGame.DoubleCards[cardNum]).IntValue;
        var oldCard = CardDescriptor.FromIndex(oldCardIndex).IntValue;
        var isCardForward = selectedCard == oldCard;

        GameState.CurrentGame.IsDoubleWin = response.IsWin;
        GameState.CurrentGame.IsDoubleForward = isCardForward;
        GameState.CurrentGame.DoubleSelectedCardIndex = cardNum;

        if (response.IsWin)
        {
            if (!isCardForward)
                GameState.CurrentGame.TotalWinScore *= 2;
        }
        else
            GameState.CurrentGame.TotalWinScore = 0;
    }

	/// <summary>
	/// Red/black double: the win is doubled or zeroed with no card comparison. The request carries
	/// no card number.
	/// </summary>
	public static void DoubleRedBlackGameRequest(Action callback)
	{
		GameState.CurrentGame.ClearLocal();

		if (session.IsOfflineMode)
		{
			TopBarDemo.Instance.StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(() =>
				{
					GameState.CurrentGame.IsDoubleWin = OfflineDouble.RBD();
					if (GameState.CurrentGame.IsDoubleWin)
						GameState.CurrentGame.TotalWinScore *= 2;
					else
						GameState.CurrentGame.TotalWinScore = 0;

					session.TempUserBalance = session.Balance + GameState.CurrentGame.TotalWinScore;
					if (callback != null)
						callback();
				}, 0.5f));
		}
		else
			GameRequest<FiveCardsDoubleResponse>(new CardDoubleRequest(),
				(response, source) =>
				{
					GameState.CurrentGame.LastResponse = source;

					GameState.CurrentGame.IsDoubleWin = response.IsWin;
					if (response.IsWin)
						GameState.CurrentGame.TotalWinScore *= 2;
					else
						GameState.CurrentGame.TotalWinScore = 0;
					
					session.TempUserBalance = response.Balance;
					session.UpdateBonusData(response.Bonus);
					session.UpdateLevelData(response.Level);
					
					if (callback != null)
						callback();
				},
				(ErrorData error) =>
				{
					GameState.CurrentGame.IsDone = true;
					GameState.CurrentGame.IsError = true;
					if (callback != null)
						callback();
					GameState.CurrentGame.LastResponse = error.ToString();
				});
	}

	/// <summary>
	/// IsDone is reset before the request. The fruit slot, chosen by the stored "selectedSlot"
	/// preference, gets no success callback, so its callers learn of completion through
	/// FreeGame.IsDone becoming true.
	/// </summary>
	public static void FreeSpin(Action<FreeSpinResponse> callback, Action errorCallback)
	{
		GameState.FreeGame.IsDone = false;
		if (GamePrefs.GetString("selectedSlot").Equals("fruit")) {
			GetFreeGameFruitHandler(errorCallback);
		}
		else
		{
			GetFreeGameHandler(callback, errorCallback);
		}
	}
	
	/// <summary>
	/// Applies a regular free spin. Scatter, the sum of FgScores and each line score are all added
	/// onto TotalWinScore.
	/// </summary>
	private static void GetFreeGameHandler(Action<FreeSpinResponse> callback, Action errorCallback)
	{
		GameRequest<FreeSpinResponse>(new FreeGameRequest(),
		                              (response, source) =>
			{
				GameState.CurrentGame.LastResponse = source;

				GameState.CurrentGame.WinLines = response.WinLines;
				GameState.CurrentGame.WinLinesLength = response.WinLinesLength;
				GameState.CurrentGame.ReelSymbols = response.Symbols;
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.DealerDoubleCard = response.CardForDouble;

				// A negative WildBonus leaves the previous value in place; zero and above replace
				// it.
				if (response.WildBonus >= 0)
					GameState.FreeGame.WildBonus = response.WildBonus;

				GameState.FreeGame.ScatterScore = response.ScatterScore;
			
				
				if (GameState.FreeGame.ScatterScore > 0d)
					GameState.CurrentGame.TotalWinScore += GameState.FreeGame.ScatterScore;

				GameState.FreeGame.FreeLines = response.FreeLines;
				GameState.FreeGame.FgScores = response.FgScores;

				// FgScores is read without a null check, so the response must always carry the
				// list.
				if (GameState.FreeGame.FgScores.Count > 0)
					GameState.CurrentGame.TotalWinScore += GameState.FreeGame.FgScores.Sum();

				if (response.WinLines != null && response.WinLines.Count > 0)
				{
					for (var i = 0; i < response.WinLines.Count; i++)
					{
						if (GameState.CurrentGame.LinesScore.ContainsKey(response.WinLines[i]))
							GameState.CurrentGame.LinesScore[response.WinLines[i]] = response.Scores[i];
						else
							GameState.CurrentGame.LinesScore.Add(response.WinLines[i], response.Scores[i]);
						GameState.CurrentGame.TotalWinScore += response.Scores[i];
					}
				}
					

				GameState.CurrentGame.PreDesignedBonusData = new List<CurrentGameState.PreDisignedState>();
				if (response.PreDesignedBonusData != null && response.PreDesignedBonusData.Count > 0)
				{
					foreach (var data in response.PreDesignedBonusData)
					{
						GameState.CurrentGame.PreDesignedBonusData.Add(new CurrentGameState.PreDisignedState
						{
							MidSymbols = data.MidSymbols,
							NewPosition = data.NewPosition,
							Score = data.Score.Sum()
						});
					}
					GameState.CurrentGame.CurrentSuperGames.Add(new BonusGameData { Keyword = "preDesignedBonus", Symbol = 9 });
				}

				if (GameState.CurrentGame.CurrentSuperGames.Count > 0)
				{
					GameState.FreeGame.Clear();
					GameState.FreeGame.Lives = GameState.CurrentGame.ReelSymbols.Count(i => i == 9) - 2;
				}
			
				session.TempUserBalance = response.Balance;
				
				session.UpdateBonusData(response.Bonus);
				session.UpdateLevelData(response.Level);

				if (callback != null)
					callback(response);
			},
			(ErrorData error) =>
			{
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				// A 503 error suppresses the error callback, while IsDone and IsError are still
				// set.
				if (errorCallback != null && error.State != ServerUnavailable)
					errorCallback();
				GameState.CurrentGame.LastResponse = error.ToString();
			});
	}

	/// <summary>
	/// Fruit free game: stores the server's balance, lives, symbols, position and score in FreeGame
	/// and adds the score to the total win.
	/// </summary>
	private static void GetFreeGameFruitHandler(Action errorCallback)
	{
		GameRequest<FruitFreeGameResponse>(new FreeGameRequest(),
			(response, source) =>
			{
				GameState.CurrentGame.LastResponse = source;
				
				GameState.FreeGame.Balance = response.Balance;
				GameState.FreeGame.Lives = response.Lives;
				GameState.FreeGame.MidSymbols = response.MidSymbols;
				GameState.FreeGame.NewPosition = response.NewPosition;
				GameState.FreeGame.Score = response.Score;
				GameState.FreeGame.IsDone = true;
				GameState.CurrentGame.TotalWinScore += response.Score;

				session.TempUserBalance = response.Balance;
				session.UpdateBonusData(response.Bonus);
				session.UpdateLevelData(response.Level);
			},
			(ErrorData error) =>
			{
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				if (errorCallback != null)
					errorCallback();
				GameState.CurrentGame.LastResponse = error.ToString();
			});
	}

	/// <summary>
	/// Thin wrapper; the action string defaults to "safe" but callers may pass another.
	/// </summary>
	public static void SafeBonusGame(Action callback, Action errorCallback = null, string action = "safe")
	{
		BonusGame(action, callback, errorCallback);
	}

	/// <summary>
	/// Thin wrapper; the action string defaults to "door" but callers may pass another.
	/// </summary>
	public static void DoorBonusGame(Action callback, Action errorCallback = null, string action = "door")
	{
		BonusGame(action, callback, errorCallback);
	}

	/// <summary>
	/// Bonus state is cleared before the request, so on failure BonusGame stays empty.
	/// </summary>
	private static void BonusGame(string action, Action callback, Action errorCallback = null)
	{
		GameState.BonusGame.Clear();

		GameRequest<BonusResponse>(new BonusGameRequest(action),
			(response, source) =>
			{
				GameState.CurrentGame.LastResponse = source;

				// A missing coefficient or symbol becomes 0. StartDoorGame is true only when
				// StartDoor is exactly 1.
				GameState.BonusGame.Coef = response.Coef.GetValueOrDefault();
				GameState.BonusGame.Lives = response.Lifes;
				GameState.BonusGame.Score = response.Score;
				GameState.BonusGame.StartDoorGame = response.StartDoor == 1;
				GameState.BonusGame.Item = response.Item;
				GameState.BonusGame.Dice = response.Dice;
				GameState.BonusGame.Symbol = response.Symbol.GetValueOrDefault();
				GameState.CurrentGame.TotalWinScore += response.Score;

				session.TempUserBalance = response.Balance;
				session.UpdateBonusData(response.Bonus);
				session.UpdateLevelData(response.Level);

				if (callback != null)
					callback();
			},
			(ErrorData error) =>
			{
				GameState.CurrentGame.IsDone = true;
				GameState.CurrentGame.IsError = true;
				if (errorCallback != null)
					errorCallback();
				GameState.CurrentGame.LastResponse = error.ToString();
			});
	}

	/// <summary>
	/// Consumes the first queued pre-designed step into FreeGame. Lives are saved before Clear and
	/// restored afterwards; when the queue is empty they are not restored.
	/// </summary>
	public static void ApplyNextPreDesignedData()
	{
		var lives = GameState.FreeGame.Lives;
		GameState.FreeGame.Clear();

		if (GameState.CurrentGame.PreDesignedBonusData.Count > 0)
		{
			var data = GameState.CurrentGame.PreDesignedBonusData[0];
			GameState.FreeGame.MidSymbols = data.MidSymbols;
			GameState.FreeGame.NewPosition = data.NewPosition;
			GameState.FreeGame.Score = data.Score;
			GameState.FreeGame.IsDone = true;

			// Landing on one of these positions costs one life: 2 lives at position 13 leave 1.
			if (new[] { 0, 7, 13, 20 }.Contains(GameState.FreeGame.NewPosition))
				lives--;

			GameState.FreeGame.Lives = lives;
			GameState.CurrentGame.PreDesignedBonusData.RemoveAt(0);
			GameState.CurrentGame.TotalWinScore += GameState.FreeGame.Score;
		}
	}

	/// <summary>
	/// Shared error handler, used by SaveUserData: shows the generic server-error toast, closes the
	/// system popup and logs the data.
	/// </summary>
	static void OnErrorRequest(ErrorData errorData)
	{
		PhoneUtils.ShowToast(Constants.ServerError, true);
		PopupManager.CloseSystemPopup();
		LogUtil.D(errorData != null ? errorData.ToString() : "error data is null.");

	}

	/// <summary>
	/// Reports true only when the server answers with Pong set. A false pong and any error both
	/// report false.
	/// </summary>
	public static void PingServer(Action<bool> callback)
	{
		SendRequest<PingData>(new PingRequest(),
		                      (data) => {
				if (data.Pong)
				{
					if (callback != null)
						callback(true);
				}
				else
				{
					if (callback !=  null)
						callback(false);
				}
			},
		                      (ErrorData error) => {
				if (callback != null)
					callback(false);
			});
	}

	/// <summary>
	/// Unless offline mode is on, the request is refused when the network is down, and a real or
	/// demo lost-connection popup opens instead; neither callback runs. The body is parsed as a
	/// JsonDataResponse&lt;T&gt; envelope and only its Data is passed on, and only when success is
	/// not null.
	/// </summary>
	public static void SendRequest<T>(BaseRequest request, Action<T> success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable())
		{
			string popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
			PopupManager.Open(popupName);
			return;
		}
		SlotsServerClient.Instance.SendRequest(request, 
				response =>
				{
					if (success != null)
					{
						var json = JsonConvert.DeserializeObject<JsonDataResponse<T>>(response.GetBodyAsText(), jsonSettings);
						success(json.Data);
					}
				}, 
				errorData =>
				{
					if (error != null)
						error(errorData);
				});
	}

	/// <summary>
	/// Same as the typed SendRequest, but it also passes the raw body text, which the game methods
	/// store in LastResponse.
	/// </summary>
	public static void GameRequest<T>(BaseRequest request, Action<T, string> success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable())
		{
			string popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
			PopupManager.Open(popupName);
			return;
		}
		SlotsServerClient.Instance.SendRequest(request, 
				response =>
				{
					if (success != null)
					{
						var json = JsonConvert.DeserializeObject<JsonDataResponse<T>>(response.GetBodyAsText(), jsonSettings);
						success(json.Data, response.GetBodyAsText());
					}
				}, 
				errorData =>
				{
					if (error != null)
						error(errorData);
				});
	}

	/// <summary>
	/// Untyped variant for requests whose body is not needed: success receives nothing and the body
	/// is never parsed.
	/// </summary>
	public static void SendRequest(BaseRequest request, Action success, Action<ErrorData> error)
	{
		if (!session.IsOfflineMode && !PhoneUtils.IsNetworkAvailable())
		{
			string popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
			PopupManager.Open(popupName);
			return;
		}
		SlotsServerClient.Instance.SendRequest(request, 
				response => 
				{
					if (success != null)
						success();
				}, 
				errorData =>
				{
					if (error != null)
						error(errorData);
				});
	}
}
