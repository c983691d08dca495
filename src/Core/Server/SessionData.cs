/*
 * Holds the app's process-wide session state in one lazily created singleton: login and user data,
 * mode flags, bets, balances, levels, demo cashier items and the slot catalogue. Most flags and
 * settings read and write the GamePrefs store, so they outlive the process, while the rest live
 * only in memory. Balance, bets and default bet all depend on the same switches: IsOfflineMode
 * first, then IsRealMode, then IsUSD. Slot download state flows through SlotList: each update
 * reads the stored list, changes the matching entries and writes the whole list back. Several
 * getters have side effects, such as persisting values, opening popups or refreshing the top bar.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Core.Server.http.impl;
using UI.Cashbox;
using UnityEngine;
using UnitySlot;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using BestHTTP;
using Core.Server.Entity;
using Core.Server.Response;
using Core.Server.Response.User;
using System.IO;
using Core.Server.Response.Cashier;

namespace Core.Server
{
	public class SessionData 
	{
		#region Instances

		/// <summary>
		/// Private so that Instance is the only way to get a SessionData. TempOtherBillingSum
		/// starts as three zeros and TempIndexBillingSum as three -1 entries, so both arrays have
		/// length 3 from the start.
		/// </summary>
		private SessionData()
		{
			TempOtherBillingSum = new int[3];
			TempIndexBillingSum = new [] { -1, -1, -1 };
		}

		/// <summary>
		/// Creates the single instance on first access with no locking and returns the same object
		/// after that.
		/// </summary>
		public static SessionData Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SessionData();

				return _instance;
			}
		}

		private static SessionData _instance;

		#endregion

		
		public string ProductionDomain
		{
			get
			{
				return _productionDomain;
			}
			set
			{
				_productionDomain = value;
			}
		}
		public string Credential { get; set; }
		public string SessionTokenCredential { get; set; }
		public string NextSlotName { get; set; }
		public string SoonSlotName { get; set; }

		public bool IsLoggedIn { get; set; }

		public AssetBundle Bundle { get; set; }

		public bool IsFun { get; set; }

		public bool IsUSD { get; set; }

		public List<string> SubjectsList { get; set; }

		public string SessionKey { get; set; }

		public string NextScene { get; set; }

		public bool IsEnglish
		{
			get
			{
				return true;
			}
		}

		public string Currency
		{
			get
			{
				return IsUSD ? "USD" : "RUB";
			}
		}
        
		public string Platform
		{
			get
			{
				return "android";
			}
		}

		/// <summary>
		/// Takes the first character of Platform, which gives "a" while Platform returns "android".
		/// </summary>
		public string ShortedPlatform
		{
			get { return Platform.Substring(0, 1); }
		}

        /// <summary>
        /// Stored in GamePrefs under "isPlayMusic" and defaults to true when nothing has been saved
        /// yet; IsPlaySound below follows the same pattern.
        /// </summary>
        public bool IsPlayMusic
        {
            get
            {
                return GamePrefs.GetBool("isPlayMusic", true);
            }
            set
            {
                GamePrefs.Add("isPlayMusic", value);
            }
        }

		public bool IsPlaySound
		{
			get
			{
				return GamePrefs.GetBool("isPlaySound", true);
			}
			set
			{
				GamePrefs.Add("isPlaySound", value);
			}
		}

	    public bool IsShowNotification
	    {
           
	        get
	        {
	            bool defaultValue = true;
	            
                return GamePrefs.GetBool("isShowNotification", defaultValue);
	        }
	        // Saves the choice first and then syncs the notification center: turning the setting
	        // off removes every scheduled notification, and turning it on re-creates them.
	        set
	        {
	            GamePrefs.Add("isShowNotification", value);
	            if (!value)
	            {
	                NotificationCenter.Instance.RemoveAllNotification();
	            }
	            else
	            {
	                NotificationCenter.Instance.ReInitNotificationsWP();
	            }
	        }
	    }

        /// <summary>
        /// Stored under the key "CashierEnabled" and defaults to true. When false, the demo branch
        /// is used by Bets, Balance, IsSlotDownloaded and the lost-connection popups.
        /// </summary>
        public bool IsRealMode
        {
            get
            {
            	return GamePrefs.GetBool("CashierEnabled", true);
            }
            set
            {
            	GamePrefs.Add("CashierEnabled", value);
            }
        }

		/// <summary>
		/// Defaults to false. When true, Balance reads a locally stored value, Bets uses the demo
		/// list, DefaultBet falls back to 1, and SlotsServerClient.SendRequest without a base URL
		/// sends nothing.
		/// </summary>
		public bool IsOfflineMode
		{
			get
			{
				return GamePrefs.GetBool("IsOfflineMode", false);
			}
			set
			{
				GamePrefs.Add("IsOfflineMode", value);
			}
		}

        public bool CanChangeReferrer
        {
		get
		{
		return GamePrefs.GetBool("ChangeReferrer", false);
		}
		set
		{
		GamePrefs.Add("ChangeReferrer", value);
		}
        }

        public bool CanChangeTransactionId
        {
        	get
        	{
        		return GamePrefs.GetBool("ChangeTransactionId", false);
        	}
        	set
        	{
        		GamePrefs.Add("ChangeTransactionId", value);
        	}
        }

        public bool IsShowReDownloadPopup
        {
        	get
        	{
        		return GamePrefs.GetBool("ShowReDownloadPopup", true);
        	}
        	set
        	{
        		GamePrefs.Add("ShowReDownloadPopup", value);
        	}
        }

        public bool IsLoadGeoPositionEnabled
    	{
			get
			{
				return GamePrefs.GetBool("LoadGeoPositionEnabled", true);
			}
			set
			{
				GamePrefs.Add("LoadGeoPositionEnabled", value);
			}
        }

        public string ReDownloadUrl
		{
			get
			{
				return GamePrefs.GetString("ReDownloadUrl");
			}
			set
			{
				GamePrefs.Add("ReDownloadUrl", value);
			}
        }

		private string _productionDomain = "http://game-host.example";
		private string _DeviceIdentifier { get; set; }
		/// <summary>
		/// Resolves the ID in three steps: the in-memory cache, then the stored
		/// "UniqueDeviceIdentifier", then a fresh ID from PhoneUtils with hyphens removed and
		/// letters lowercased, which is then saved. As a result, the ID keeps the same value across
		/// launches once it has been generated.
		/// </summary>
		public string DeviceIdentifier {
			get {
				if (string.IsNullOrEmpty (_DeviceIdentifier)) {
					_DeviceIdentifier = GamePrefs.GetString ("UniqueDeviceIdentifier", null);
					if (string.IsNullOrEmpty (_DeviceIdentifier)) {
                        _DeviceIdentifier = PhoneUtils.GetDeviceUniqueIdentifier().Replace("-", string.Empty).ToLower();

						GamePrefs.Add ("UniqueDeviceIdentifier", _DeviceIdentifier);
					}
				}
				LogUtil.D ("Unique device identifier => " + _DeviceIdentifier);
                return _DeviceIdentifier;
			}
			// Writes only the stored value and not the cached field, so a getter that has already
			// cached an ID keeps returning the old one until the process restarts.
			set {
				GamePrefs.Add ("UniqueDeviceIdentifier", value);
			}
		}
		#region UI Settings

		/// <summary>
		/// Uses PlayerPrefs directly rather than GamePrefs and calls Save on every write, so the
		/// value is flushed to disk straight away.
		/// </summary>
		public int TappedLocalNotificationID
		{
			get { return PlayerPrefs.GetInt("tappedLocalNotificationID", 0); }
			set
			{
				PlayerPrefs.SetInt("tappedLocalNotificationID", value);
				PlayerPrefs.Save();
			}
		} 

		public string TappedLocalNotificationSysName
		{
			get { return PlayerPrefs.GetString("tappedLocalNotificationSysName", string.Empty); }
			set
			{
				PlayerPrefs.SetString("tappedLocalNotificationSysName", value);
				PlayerPrefs.Save();
			}
		} 

        public bool IsFirstOpeningGamehall { get; set; }
        public bool ReopenRestorePopup { get; set; }
        public bool IsPopupShowed { get; set; }
        public RegistrationType RegistrationPopupType { get; set; }
        public bool ShowFirstBillingPopup { get; set; }
        public bool IsSlotMenuLoaded { get; set; }

        #endregion

        public bool IsAutoplayWasStopped
        {
        	get;
        	set;
        }

		public double LifeBet { get; set; }
		public double MaxBet { get; set; }
		public string FtpUrl { get; set; }

        public double _defaultBet;
        /// <summary>
        /// A stored value of 0 means "not set". In that case the getter returns 1 when in USD or
        /// offline mode and 5 otherwise; any nonzero value is returned as it is.
        /// </summary>
        public double DefaultBet
        {
            get { return _defaultBet == 0 ? IsUSD || IsOfflineMode ? 1 : 5 : _defaultBet; }
            set { _defaultBet = value; }
        }

        /// <summary>
        /// Offline or demo mode always picks Constants.DemoBets, whatever the currency. Otherwise
        /// the list follows the currency, with USD giving UsdBets and anything else giving RubBets.
        /// </summary>
        public List<double> Bets
        {
            get
            {
                return IsOfflineMode || !IsRealMode ? Constants.DemoBets : IsUSD ? Constants.UsdBets : Constants.RubBets;
            }
        }

	    public bool IsBillingSupported { get; set; }
	    public IDictionary<string, CashierSettingData> CashierSettingsDictionary { get; set; }

        /// <summary>
        /// Needs CashierSettingsDictionary to be set and to hold a "cc" entry before this is read.
        /// </summary>
        public List<string> RebillCards
        {
            get { return CashierSettingsDictionary["cc"].RebillNumbers; }
        }

        public double TempUserBalance { get; set; }
        public int[] TempOtherBillingSum { get; set; }
        public int[] TempIndexBillingSum { get; set; }

        public long TempUserLevel { get; set; }
        public long TempUserExperience { get; set; }
        public long TempUserMinExperience { get; set; }
        public long TempUserMaxExperience { get; set; }
        public string TempUserEmail { get; set; }
        public PaymentDetails PaymentDetails { get; set; }

        public BaseBonusData ReceivedBonus { get; set; }
        public string DemoPurchaseItem { get; set; }

        public bool IsWebViewOpened { get; set; }

        #region Level Fields

        /// <summary>
        /// Point thresholds for each level, in ascending order. Index i is the lower bound of level
        /// i + 1, so 25 thresholds give levels 1 to 25.
        /// </summary>
        int[] Levels = new[] { 0, 500, 1250, 2500, 5000, 7500, 12500, 25000, 50000, 125000, 250000, 375000, 500000, 625000, 750000, 875000, 1000000, 1125000, 1250000, 1375000, 1500000, 1625000, 1750000, 1875000, 2000000 };

        /// <summary>
        /// The last level the player was notified about, kept in GamePrefs. CurrentLevel compares
        /// against it to decide when to show the level-up popup.
        /// </summary>
        int SavedCurrentLevel {
        	get
        	{
        		return GamePrefs.GetInt("SavedCurrentLevel", 1);
        	}
        	set
        	{
        		GamePrefs.Add("SavedCurrentLevel", value);
        	}
        }
        /// <summary>
        /// Maps the stored point total under "CurrentLevel" onto a level band. For example, 600
        /// points fails the band 0–500 and matches 500–1250 at i = 1, which gives level 2.
        /// </summary>
        public int CurrentLevel
        {
            get
            {
            	int p = GamePrefs.GetInt("CurrentLevel", 0);
            	// With no points yet, the saved level is reset to 1 so that the computed level 1
            	// matches it and no popup opens.
            	if (p == 0) {
        		SavedCurrentLevel = 1;
            	}
	        	for (int i = 0; i < Levels.Length; i++)
				{
					if (i != Levels.Length - 1)
					{
						if (p >= Levels[i] && p < Levels[i + 1])
						{
							int level = i + 1;
							// Reading this getter opens the "NewLevelDemo" popup and stores the
							// new level whenever the computed level differs from the saved one, so
							// each level change shows the popup once.
							if (level != SavedCurrentLevel)
							{
								SavedCurrentLevel = level;
								PopupManager.Open("NewLevelDemo");
							}
							return level;
						}
					}
					else
					{
						// Reached only when no earlier band matched, for example at 2,000,000
						// points or more. It then returns 25, the length of Levels.
						return Levels.Length;
					}
				}
				return 0;
            }
            // Adds value to the stored points instead of replacing them; setting 100 on a stored
            // 600 leaves 700. The getter then turns the total back into a level.
            set
            {
            	int p = GamePrefs.GetInt("CurrentLevel", 0);
                GamePrefs.Add("CurrentLevel", p + value);
            }
        }
        public int PrevScore { get; set; }
        /// <summary>
        /// Returns the threshold of the next level for the stored points and sets PrevScore to the
        /// current band's lower bound. For example, 600 gives PrevScore 500 and returns 1250. It
        /// returns -1 when the points are past the last band.
        /// </summary>
        public int NextScore
        {
            get
            {
            	int p = GamePrefs.GetInt("CurrentLevel", 0);
	        	for (int i = 0; i < Levels.Length; i++)
	        	{
		        	if (i != Levels.Length - 1)
		        	{
			        	if (p >= Levels[i] && p < Levels[i + 1])
			        	{
				        	PrevScore = Levels[i];
				        	return Levels[i + 1];
			        	}
		        	}
		        	else
		        	{
		        		return -1;
		        	}
	        	}
				return -1;
            }
        }

        #endregion

        public int TempPrevBonusesAmount { get; set; }

        #region UserData

        public UserInfoData UserData { get; set; }
        public BonusData UserBonuses
        {
            get;
            set;
        }
        /// <summary>
        /// Returns value of current balance depending on is realmode or demo
        /// </summary>
        /// <returns>User balance</returns>
        public double Balance
        {
            get
            {
                // Offline mode reads the balance from GamePrefs as an integer, defaulting to 500,
                // and ignores UserData entirely.
                if (IsOfflineMode)
                    return GamePrefs.GetInt("OfflineBalance", 500);

                if (UserData == null || UserData.Account == null)
                    return 0;

                // Real mode formats the account balance through PrepareBalance. Otherwise the
                // getter delegates to FunBalance, which applies the same formatting to the demo
                // balance.
                return IsRealMode ? PrepareBalance(UserData.Account.Balance) : FunBalance;
            }
            // Writes the raw value without PrepareBalance. In online mode, writes are dropped when
            // UserData or its Account is missing.
            set
            {
                if (IsOfflineMode)
                    GamePrefs.Add("OfflineBalance", value);
                else
				{
						if (UserData != null && UserData.Account != null)
						{
							if (IsRealMode)
								UserData.Account.Balance = value;
							else
								UserData.Account.FunBalance = value;
						}
				}					
            }
        }

        public double FunBalance
        {
            get
            {
                if (UserData == null || UserData.Account == null)
                    return 0;

                return PrepareBalance(UserData.Account.FunBalance);
            }
        }

        /// <summary>
        /// In USD, negative amounts are clamped to 0 and cents are kept, so -3.5 gives 0 and 12.75
        /// stays 12.75. In other currencies the amount is floored, so 12.75 gives 12 and -3.5 gives
        /// -4.
        /// </summary>
        private double PrepareBalance(double balance)
        {
            if (IsUSD)
            {
                return balance <= 0 ? 0 : balance;
            }
            return Math.Floor(balance);
        }

        /// <summary>
        /// Returns user login
        /// </summary>
        public string Login
        {
            get
            {
                // Needs UserData and its Profile to be present. It prefers the contact email and
                // falls back to FakeName when the contact or email is missing.
                UserProfile profile = UserData.Profile;

                if (profile.UserContact != null && !string.IsNullOrEmpty(profile.UserContact.Email))
                    return profile.UserContact.Email;

                return profile.FakeName;
            }
        }

        /// <summary>
        /// True when any link from UserData to the contact email is missing or the email is empty.
        /// </summary>
        public bool ShowRegisterPopup
        {
        	get
        	{
                return UserData == null ||
                       UserData.Profile == null ||
                       UserData.Profile.UserContact == null ||
                       string.IsNullOrEmpty(UserData.Profile.UserContact.Email);
        	}
        }

        List<string> _mobilesList = new List<string>();
        public string[] Mobiles
        {
        	get
        	{
            	// ToArray returns a new array, so callers cannot change the stored list through
            	// it.
            	return _mobilesList.ToArray();
        	}
        }

        public bool HasMobile(string mobile)
        {
            return _mobilesList.Contains(mobile);
        }

        /// <summary>
        /// Normalizes the number with StringUtil.ShortMobile before the duplicate check, so two
        /// spellings that shorten to the same value are stored once. HasMobile compares the raw
        /// argument, so callers should pass the shortened form.
        /// </summary>
        public void AddMobile(string mobile)
        {
        	mobile = StringUtil.ShortMobile(mobile);
            if (!string.IsNullOrEmpty(mobile) && !HasMobile(mobile))
			{
                _mobilesList.Add(mobile);
			}
		}
        #endregion

        #region FillPersonal

        #region FIELD

        public long ID { get; set; }
        public string LastName
        {
            get;
            set;
        }

        public string FirstName
        {
            get;
            set;
        }

        public string MiddleName
        {
            get;
            set;
        }

        public int Sex
        {
            get;
            set;
        }

        public DateTime? BirthDate
        {
            get;
            set;
        }

        public string Country
        {
            get;
            set;
        }

        public string City
        {
            get;
            set;
        }

        public string Address
        {
            get;
            set;
        }

        public string ZipCode
        {
            get;
            set;
        }

        public string Mobile
        {
            get;
            set;
        }

        public string GoodTime
        {
            get;
            set;
        }

        #endregion

        #endregion

        public IDictionary<string, BonusInfo> BonusPopups {get; set;}

        public bool IsCashierRefresh { get; set; }

        public string BonusSysNameToShow { get; set; }

        public List<string> ShowedBonusesList { get; set; }

    	public long NextDemoCumulativeBonusTime
    	{
    		get
    		{
    			return GamePrefs.GetLong("demoCumulativeBonusTime", 0);
    		}
    		set
    		{
    			GamePrefs.Add("demoCumulativeBonusTime", value);
    		}
    	}

        #region CASHIER

		public List<CashierFullHistoryItem> CashierFullList {get;set;}
        public PaymentType CashierInPaymentType { get; set; }
		#region DEMO

        public bool CashierItemsUpdated;

        private List<DemoCashierItem> _cashierItems;
        /// <summary>
        /// Builds the demo catalogue on first use, and again whenever the cached list is empty.
        /// </summary>
        public List<DemoCashierItem> CashierItems
		{
			get
			{
				if (_cashierItems == null || _cashierItems.Count == 0)
				{
					_cashierItems = new List<DemoCashierItem>();
					// Reads DemoCashierItems and DemoCashierItemsPrices with the same index, so
					// the prices array must be at least as long as the items array.
					for (int i = 0; i < Constants.DemoCashierItems.Length; i++)
					{
						_cashierItems.Add(new DemoCashierItem
						{
							Id = string.Format(Constants.PurchaseItemFormat, Constants.DemoCashierItems[i]),
							Coins = StringUtil.FormatBigMoney(Constants.DemoCashierItems[i]),
							Price = Constants.DemoCashierItemsPrices[i].ToString()
						});
					}
				}
				return _cashierItems;
			}
		}

        public int HistoryPagesCount { get; set; }

        public double DemoBankruptMoney
        {
            get { return IsUSD ? 100 : 2000; }
        }

        #endregion

		#endregion

        public bool IsApplyEula
        {
        	get
        	{
        		return GamePrefs.GetBool("isApplyEula", false);
        	}
        	set
        	{
        		GamePrefs.Add("isApplyEula", value);
        	}
        }

        public string CashedCardsList
        {
        	get
        	{
        		return GamePrefs.GetString("CashedCardsList");
        	}
        	set
        	{
        		GamePrefs.Add("CashedCardsList", value);
        	}
        }
        public string CashedPhoneNumbersList
        {
        	get
        	{
        		return GamePrefs.GetString("CashedPhoneNumbersList");
        	}
        	set
        	{
        		GamePrefs.Add("CashedPhoneNumbersList", value);
        	}
        }

        public List<SlotInfo> SlotList
        {
        	get
        	{
        		return GamePrefs.GetSlotList("slotList");
        	}
        	set
        	{
        		GamePrefs.Add("slotList", value);
        	}
        }

        public bool IsRequestSended { get; set; }

        public bool IsRegistered {
            get
            {
            	return GamePrefs.GetBool("registered", false);
            }
            set
            {
            	GamePrefs.Add("registered", value);
            }
		}

        public bool IsNotificationSettingChanged
        {
        	get
        	{
        		return GamePrefs.GetBool("IsNotificationSettingChanged", false);
        	}
        	set
        	{
        		GamePrefs.Add("IsNotificationSettingChanged", value);
        	}
        }
        
        public bool IsApplyNotification
		{
			get
			{
				return GamePrefs.GetBool("IsApplyNotification", false);
			}
			set
			{
				GamePrefs.Add("IsApplyNotification", value);
			}
		}

        public bool IsAcceptAgreement
		{
            get
            {
            	return GamePrefs.GetBool("isAcceptAgreement", false);
            }
            set
            {
            	GamePrefs.Add("isAcceptAgreement", value);
            }
        }

		public int CashOutSelectedItem
		{
			get
			{
				return GamePrefs.GetInt("CashOutSelected", 0);
			}
			set
			{
				GamePrefs.Add("CashOutSelected", value);
			}
		}

		public bool IsCashInDep
		{
			get
			{
				return GamePrefs.GetBool("IsCashInDep", false);
			}
			set
			{
				GamePrefs.Add("IsCashInDep", value);
			}
		}

		/// <summary>
		/// The key joins the prefix with the enum member's name, so each payment type keeps its own
		/// confirmed number.
		/// </summary>
		public string GetConfirmedPaymentTypeNumber(PaymentType paymentType)
		{
			return GamePrefs.GetString("ConfirmedPaymentType" + paymentType);
		}

		public void SetConfirmedPaymentTypeNumber(PaymentType paymentType, string value)
		{
			GamePrefs.Add("ConfirmedPaymentType" + paymentType, value);
		}

        public string[] GetCountryList()
        {
            return Constants.CountriesArray;
        }

        public string GetDefaultCountry()
        {
            return Constants.CountriesArray[0];
        }

        public string GetCountryByIndex(long index)
        {
            return Constants.CountriesArray[index];
        }

        SlotVariables _slotVariables;
        /// <summary>
        /// Loaded from the "variables" file on first access and cached for the rest of the session.
        /// </summary>
        public SlotVariables SlotVariables
        {
            get
            {
                if (_slotVariables == null)
                {
                    _slotVariables = JsonUtil.DeserializeFromFile<SlotVariables>("variables");
                }
                return _slotVariables;
            }
        }

        public AsyncOperation LoadScene(string scene = null)
        {
            return SceneManager.LoadSceneAsync(scene == null ? NextScene : scene);
        }

		/// <summary>
		/// Marks the slot as started in the stored SlotList before the request goes out, and marks
		/// it finished only on success, before calling onFinishListener. The other callbacks are
		/// passed through only if non-null, and only the success path updates the stored state
		/// again.
		/// </summary>
		public void DownloadSlots(SlotInfo SlotInfo, BaseResponseHandler.OnSuccessRequestUrlDelegate onFinishListener, BaseResponseHandler.OnErrorRequestDelegate onErrorRequestListener, BaseResponseHandler.OnErrorDelegate onErrorListener, BaseResponseHandler.OnConnectionTimedOutDelegate onTimeOutListener, OnDownloadProgressDelegate progressListener)
        {
            SetSlotInfoState(SlotInfo.Id, true, false);
			ServerHelper.Download(SlotInfo.URL.AbsoluteUri,
				(r, u) => {
                    SetSlotInfoState(SlotInfo.Id, true, true);
	                if (onFinishListener != null)
	                    onFinishListener(r, u);
                }, (e) => {
	                if (onErrorRequestListener != null)
		                onErrorRequestListener(e);
                }, (e) => {
	                if (onErrorListener != null)
		                onErrorListener(e);
                }, () => {
	                if (onTimeOutListener != null)
		                onTimeOutListener();
                }, (req, d, s) => { 
	                if (progressListener != null)
		                progressListener(req, d, s);
                });
		}

		/// <summary>
		/// Rewrites the whole stored SlotList with the flags changed on entries whose Id matches
		/// slotId; the "fruit" slot is never changed. If the stored list is null or empty, an empty
		/// list is saved.
		/// </summary>
		private void SetSlotInfoState(string slotId, bool isStartDownLoad, bool isFinishDownload)
        {
            List<SlotInfo> finalSlots = new List<SlotInfo>();
            var slots = Instance.SlotList;
            if (slots != null && slots.Count > 0)
            {
                foreach (var slot in slots)
                {
					if (slot.Id.Equals(slotId) && (!(slot.Id.Equals("fruit"))))
                    {
						slot.IsStartDownload = isStartDownLoad;
						slot.IsFinishDownload = isFinishDownload;
                    }
                    finalSlots.Add(slot);
                }
            }
            Instance.SlotList = finalSlots;
        }

        /// <summary>
        /// Fills 16 bytes from the cryptographic random generator, converts them with
        /// StringUtil.BytesToString, and stores the result as SessionKey before returning it.
        /// </summary>
        public string GenerateSessionKey()
        {
            RandomNumberGenerator random = RandomNumberGenerator.Create();
            var buf = new byte[16];
            random.GetBytes(buf);
            SessionKey = StringUtil.BytesToString(buf);
            return SessionKey;
        }

        /// <summary>
        /// Copies the server's personal info into the flat fields. Null Sex becomes 0, and an empty
        /// BirthDate becomes null.
        /// </summary>
        public void FillPersonalData(UserPersonalInfo info)
        {
            LastName = info.LastName;
            FirstName = info.FirstName;

            MiddleName = info.MiddleName;

            // int.Parse throws on a non-numeric Sex string, and DateTime.Parse below throws on a
            // date it cannot parse.
            Sex = info.Sex != null ? int.Parse(info.Sex) : 0;
            BirthDate = string.IsNullOrEmpty(info.BirthDate)
                ? new DateTime?()
                : DateTime.Parse(info.BirthDate);
            Country = info.Country;
            City = info.City;
            Address = info.Address;
            ZipCode = info.ZipCode;
            Mobile = info.Mobile;
            GoodTime = !string.IsNullOrEmpty(info.GoodTime) ? info.GoodTime : string.Empty;
        }

        /// <summary>
        /// Copies the current Balance, in whichever mode is active, into TempUserBalance.
        /// </summary>
        public void ClearTempBalance()
        {
            TempUserBalance = Balance;
        }

        public void UnloadBundle()
        {
            if (Bundle != null)
            {
                // Passing true also unloads objects already loaded from the bundle, not only the
                // bundle data. The reference is then cleared so that a second call does nothing.
                Bundle.Unload(true);
                Bundle = null;
            }
        }

        /// <summary>
        /// Returns early when bonusData or UserData is null. Otherwise it needs UserData.Bonus to
        /// exist and creates CurrentBonus when it is missing.
        /// </summary>
        public void UpdateBonusData(BaseBonusData bonusData)
        {
            if (bonusData == null || UserData == null)
                return;

            if (UserData.Bonus.CurrentBonus == null)
                UserData.Bonus.CurrentBonus = new Bonus();

            UserData.Bonus.CurrentBonus.SysName = bonusData.SysName;
            UserData.Bonus.CurrentBonus.Name = bonusData.Title;
            UserData.Bonus.CurrentBonus.Sum = bonusData.Sum;
            UserData.Bonus.CurrentBonus.Progress = bonusData.Progress;
            UserData.Bonus.Count = bonusData.Count;
        }

        /// <summary>
        /// Copies the level fields only when the level number changes and raises IsLevelChanged,
        /// which this class never resets. Exp is updated on every call.
        /// </summary>
        public void UpdateLevelData(LevelData levelData)
        {
            if (levelData == null || UserData == null)
                return;

            if (UserData.Level.LevelNumber != levelData.CurrentLevel.LevelNumber)
            {
                IsLevelChanged = true;
                UserData.Level.LevelNumber = levelData.CurrentLevel.LevelNumber;
                UserData.Level.Name = levelData.CurrentLevel.Name;
                UserData.Level.SysName = levelData.CurrentLevel.SysName;
                // Points takes the new level's minimum experience, not the player's current
                // experience.
                UserData.Level.Points = levelData.CurrentLevel.MinExp;
                UserData.Level.MaxPoints = levelData.CurrentLevel.MaxExp;
                UserData.Level.MaxBet = levelData.CurrentLevel.MaxBet;
                UserData.Level.Bonus = levelData.CurrentLevel.Bonus;
            }

            UserData.Level.Exp = levelData.Exp;
        }

        public bool IsLevelChanged { get; set; }

	    private string getSlotStateKey(string id)
	    {
	        return string.Format("slotState-{0}", id);
	    }

	    public void SetSlotState(string id, SlotStateInfo si)
	    {
	        GamePrefs.Add(getSlotStateKey(id), si);
	    }

	    /// <summary>
	    /// The "as" cast returns null both when nothing is stored for the key and when the stored
	    /// object is not a SlotStateInfo.
	    /// </summary>
	    public SlotStateInfo GetSlotState(string id)
	    {
	        return GamePrefs.Get(getSlotStateKey(id), null) as SlotStateInfo;
	    }
        /// <summary>
        /// A slot counts as downloaded when "{id}.bundle" exists in the documents folder, or when
        /// it is the built-in offline slot.
        /// </summary>
        public bool IsSlotDownloaded(string id)
        {
            bool IsExist = false;
            var path1 = string.Format("{0}/{1}.bundle", PhoneUtils.GetPhoneDocumentsPath(), id);
            if (File.Exists(path1))
            {
                IsExist = true;
            }

            // The built-in slot is "fruit" in real mode and SlotVariables.OfflineSlotId in demo
            // mode. For example, in real mode the id "fruit" returns true even without a file.
            var offlineSlotId = IsRealMode ? "fruit" : SlotVariables.OfflineSlotId;
            return id.Equals(offlineSlotId) ? true : IsExist;
        }
		
		/// <summary>
		/// For the matching slot, it adopts NewVersion and clears UpdateSlot, then saves the list
		/// so the change is persisted.
		/// </summary>
		public void UpdateSlotVersion(string slotId)
        {
            List<SlotInfo> finalSlots = Instance.SlotList;
            foreach (var slot in finalSlots)
            {
                if (slot.Id.Equals(slotId))
                    if (slot.Version != slot.NewVersion)//User updated slot
                    {
                        slot.Version = slot.NewVersion;
                        slot.UpdateSlot = false;
                    }
            }
            Instance.SlotList = finalSlots;
        }

        public void ClearIsAutoPlayWasStopped()
        {
            Instance.IsAutoplayWasStopped = false;
        }

        /// <summary>
        /// Returns the first slot in the stored list whose Id matches, or null when none does.
        /// </summary>
        public SlotInfo GetInfo(string id)
        {
            foreach (SlotInfo si in SlotList)
            {
                if (si.Id.Equals(id))
                    return si;
            }
            return null;
        }

        /// <summary>
        /// Refreshing the top bar is a side effect of every call. It uses the real-mode TopBar when
        /// present and the demo one otherwise, and needs one of the two to exist.
        /// </summary>
        public bool IsOpenedSlotMenu()
        {
            if (TopBar.Instance != null) TopBar.Instance.Refresh(false); else TopBarDemo.Instance.Refresh();
            var sceneName = SceneManager.GetActiveScene().name;
            // True for scenes whose name starts with "Slotmenu" and for every scene outside the
            // four loader and hall scenes. For example, "Gamehall" gives false, while any other
            // scene name gives true.
            if (sceneName.StartsWith("Slotmenu", StringComparison.OrdinalIgnoreCase) ||
                !(string.Equals(sceneName, "SplashScreen", StringComparison.OrdinalIgnoreCase) ||
                  string.Equals(sceneName, "SlotMenuLoader", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(sceneName, "Gamehall", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(sceneName, "GamehallDemo", StringComparison.OrdinalIgnoreCase)))
                return true;
            else
                return false;
        }
    }
}
