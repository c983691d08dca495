using Analytics;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnitySlot;

public class PrepareApplication : BaseController
{
    public GameObject iOS;
    public AppsFlyerController appsFlyerController;

    public LoadingProgressBar progressBar;

	private GameObject currentContainer;
	private AsyncOperation ao;
    private bool SuccessLoadedList;
    private List<SlotInfo> defaultSlots;

    private void Awake()
	{
#if UNITY_5_5
#else
        Application.targetFrameRate = 30;
#endif
        PhoneUtils.ChangeOrientation(true);

        var currentLanguage = SystemLanguage.Russian;
        
        if (iOS)
        {
            currentContainer = iOS;
        }
        
        currentContainer.SetActive(true);
        if (progressBar == null) {
            progressBar = currentContainer.transform.Find("Progress Bar").GetComponent<LoadingProgressBar>();
        }

        LogUtil.D("Current language => " + currentLanguage);

		if(string.IsNullOrEmpty(GamePrefs.GetString("AppLanguage", string.Empty))) {
			Localization.language = currentLanguage.ToString();
			GamePrefs.Add("AppLanguage", Localization.language);
			Constants.Reload();
		}
		else {
			Localization.language = GamePrefs.GetString("AppLanguage");
			Constants.Reload();
		}
	}

    private void Start()
    {
        LogUtil.D(this, "PrepareApplication Start");
        session.IsFun = false;
        session.ShowFirstBillingPopup = true;
        session.IsFirstOpeningGamehall = true;
        long launchCount = GamePrefs.GetLong("launchCount", 0);
        GamePrefs.Add("launchCount", launchCount + 1);        

        iCloudAuthentication();

        GetWPNotificationName();
    }

    private void GetWPNotificationName()
    {
    }

    private void iCloudAuthentication()
    {
        Init();
    }

    private void OnCloudDataReceivedAction(iCloudData data)
    {
        LogUtil.I(this, string.Format("Load data from iCloud key: [{0}], value: [{1}]", data.key, data.stringValue));

        if (!data.IsEmpty && !string.IsNullOrEmpty(data.stringValue))
        {
            session.DeviceIdentifier = data.stringValue;
        }

        Init();
    }

    public override void Init()
    {
        base.Init();

        var currentTimestamp = NumberUtil.GetTimestamp(DateTime.Now);
        var savedTimestamp = StringUtil.FromBase64(session.SlotVariables.SecurityKey);

        LogUtil.D(string.Format("Current: {0} , Saved {1}", currentTimestamp, savedTimestamp));

        var timestamp = string.IsNullOrEmpty(savedTimestamp) ? 0L : NumberUtil.GetTimestamp(savedTimestamp);
        if (currentTimestamp > timestamp)          
        {
            DownloadGameProperty(() =>
            {
                progressBar.SceneLoadProgress = 0.0f;
                StartCoroutine(IncrementProgress());

                if (session.IsOfflineMode)
                {
                    StartLoad();
                }
                else
                {
                    GetSkin(() =>
                    {
                        StartLoad();
                    });
                }           
            }); 
        }
        else
        {
            session.IsRealMode = false;
            session.IsOfflineMode = true;
            StartLoad();
        }
    }

    private void StartLoad()
    {
        if(session.IsOfflineMode)
        {
            var currentLanguage = SystemLanguage.English;
            Localization.language = currentLanguage.ToString();
            GamePrefs.Add("AppLanguage", Localization.language);
            Constants.Reload();

            session.IsFun = true;

            NotificationCenter.Instance.RegisterNotificationSettings();
            LoadProductItems();

            LoadSlots();
        }
        else
        {
            var currentLanguage = SystemLanguage.Russian;
            Localization.language = currentLanguage.ToString();
            GamePrefs.Add("AppLanguage", Localization.language);
            Constants.Reload();

            appsFlyerController.enabled = true;

            FastLogin(() => LoadSlots(),
            () => Login(() =>
            {
                LoadSlots();
            }));
        }     
    }

    private void LoadProductItems()
    {
        GoogleIAB.init(string.Empty);
        if (!session.CashierItemsUpdated)
        {
            var itemIdentifiers = new string[Constants.DemoCashierItems.Length];            

            for (var i = 0; i < Constants.DemoCashierItems.Length; i++)
            {
                itemIdentifiers[i] = string.Format(Constants.PurchaseItemFormat,
                    Constants.DemoCashierItems[i]);
            }

            LogUtil.D("Request products");

            IAP.requestProductData(
                itemIdentifiers, itemIdentifiers,
                delegate(List<IAPProduct> productList) {
                    LogUtil.D("Product list received => " + StringUtil.List2Str(productList));
                }
            );
        }
    }

    private IEnumerator IncrementProgress()
    {
        while (progressBar.SceneLoadProgress <= 0.5f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(0.06f);
        }
    }

	private IEnumerator LoadSingleSceneDemo()
	{
        LogUtil.D("Loading offline demo slot menu...");

        LogUtil.D(this, "Filling progress bar...");
        while(progressBar.SceneLoadProgress <= 0.99f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(0.03f);
        }

        progressBar.SceneLoadProgress = progressBar.SceneLoadProgress + 1;
        GamePrefs.Add("SplashProgressValue", progressBar.SceneLoadProgress);
        GamePrefs.Add("selectedSlot", session.SlotVariables.OfflineSlotId);

        OpenSlotMenu();                
	}

	private IEnumerator Load()
	{
        LogUtil.D("Loading gamehall...");

        if (session.IsRealMode)
        {
            ao = session.LoadScene("Gamehall");
        }
        else
        {
            ao = session.LoadScene("GamehallDemo");
        }
        if (ao != null)
        {
            ao.allowSceneActivation = false;
        }

        LogUtil.D(this, "Filling progress bar...");
		while(progressBar.SceneLoadProgress <= 0.99f)
		{
			progressBar.SceneLoadProgress += 0.01f;
			yield return new WaitForSeconds(0.03f);
		}

        LogUtil.D(this, "Filling progress bar...ok");

        while (ao != null && !ao.isDone)
        {
            if (ao.progress >= 0.9f)
            {
                progressBar.SceneLoadProgress = 1.0f;
                if (session.IsOfflineMode ||
                    (SuccessLoadedList && session.IsLoggedIn))
                {
                    LogUtil.D("Loading gamehall scene...ok");
                    ao.allowSceneActivation = true;
                }
            }
            yield return 0;
        }
    }

    private IEnumerator LoadDemo()
    {
        LogUtil.D("Loading offline demo gamehall...");

        LogUtil.D(this, "Filling progress bar...");
        while (progressBar.SceneLoadProgress <= 0.99f)
        {
            progressBar.SceneLoadProgress += 0.01f;
            yield return new WaitForSeconds(0.03f);
        }

        LogUtil.D(this, "Filling progress bar...ok");

        SceneManager.LoadScene("GamehallDemo");

        yield return 0;
    }

    private void LoadSlots()
    {
        if(!session.IsOfflineMode && session.IsRealMode)
        {
            string filePath = string.Format("cache/slots-size-{0}", session.Platform);
            var itemsList = JsonUtil.DeserializeFromFile<SlotItemsList>(filePath);
            var listSlots = session.SlotList;
            foreach (var it in session.SlotVariables.Slots)
            {
                it.DownloadUrl = session.SlotVariables.ProductionSlotsUrl;
                it.DownloadVersion = session.SlotVariables.BuildVersion;
                it.NewVersion = it.Version;
               
                if (listSlots != null && listSlots.Count > 0)
                {
                    foreach (var lst in listSlots)
                    {
                        if ((it.Id == lst.Id) && (it.Version != lst.Version) && it.Id != "fruit")
                        {
                            it.UpdateSlot = true;
                            it.Version = lst.Version;
                        }
                    }
                }
                foreach (var item in itemsList.Slots)
                {
                    if (it.Id == item.SlotId)
                    {
                        it.SlotSize = (int)item.SlotFullSize;
                        it.NeedSize = (int)item.SlotFullSize;
                    }
                }
            }
            session.SlotList = session.SlotVariables.Slots;
            SuccessLoadedList = true;
        }
        else if (session.SlotList.Count == 0)
        {
            session.SlotList = session.SlotVariables.Slots;
        }
        GamePrefs.Add("SplashProgressValue", 0.0f);

        if(session.IsOfflineMode || !session.IsRealMode)
        {
            StartCoroutine(LoadSingleSceneDemo());
        }
        else
        {
            StartCoroutine(Load());
        }
    }

    private void onDestroy() {

    }

    private void akk() {
        Login(() =>
        {
            LoadSlots();
        });
    }
}
