/*
 * Drives one slot item in the hall carousel. Start loads the cached icon and starts a coroutine
 * that eases the item's scale and decides whether it can be played; OnRefresh tells it which index
 * is selected, and RefreshSlotItem shows the play, demo, download and update buttons and badges
 * from that selection and the download state. Downloading runs PrepareDownloadSlot, the
 * DownloadSlot popup, BeginDownload and session.DownloadSlots, whose callbacks save the file and
 * reset the progress bar. Play sends a mode request, then a state request, then opens the slot
 * menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Server;
using Core.Server.http.impl;
using Core.Server.Request;
using Core.Server.Response;
using Core.Server.Response.Game;
using UnityEngine;
using UnitySlot;
using BestHTTP;
using Core.Server.http;
using Object = UnityEngine.Object;

public class SlotItemActions : BaseController {

    public UI2DSprite Icon;
	public GameObject ProgressBar;
	public GameObject DownloadButton, UpdateButton, PlayButton, DemoButton, Soon, NewSlot;
	public BoxCollider SlotCollider;
	public SlotInfo SlotInfo;
	public Vector3 preview = new Vector3(0.6f, 0.6f, 0.6f);
	public Vector3 normal = new Vector3(1, 1, 1);

    /// <summary>
    /// initialized turns true after the first full RefreshSlotItem; isDownloading is true from
    /// BeginDownload until ResetProgressBar and hides all action buttons.
    /// </summary>
    private bool initialized, isDownloading;
    /// <summary>
    /// Scale the UpdateIcon coroutine eases toward; starts at the preview size.
    /// </summary>
    private Vector3 target = new Vector3(0.6f, 0.6f, 0.6f);
    /// <summary>
    /// currentSlotIndex is this item's own index (0 without SlotItemCenterOnClick); activeSlotIndex
    /// is the selected index from OnRefresh. Buttons show only when they match.
    /// </summary>
    private int currentSlotIndex, activeSlotIndex;
	/// <summary>
	/// Gate for Play: set by UpdateIcon once the selected slot is downloaded and needs no update,
	/// cleared by OnRefresh when deselected.
	/// </summary>
	private bool isCanPlay;
    private SlotItemCenterOnClick CenterOnClick;

	private ProgressBar ProgressBarController;

	private void Start () {
		initialized = false;

		CenterOnClick = gameObject.GetComponent<SlotItemCenterOnClick>();
		                
		if (CenterOnClick != null) 
            currentSlotIndex = CenterOnClick.ItemIndex;

		// try load from resources
		if (Icon != null) {
			LogUtil.D(this, "Load slot icon for => " + SlotInfo.Id);
		    // Looks up a sprite at cache/<Id> in Resources; the as-cast leaves null when none is
		    // found.
		    Icon.sprite2D = Resources.Load(string.Format("cache/{0}", SlotInfo.Id), typeof (Sprite)) as Sprite;
		    StartCoroutine(UpdateIcon());
		}

		// ProgressBar must be assigned, since GetComponent is called on it directly.
		if (ProgressBarController == null)
			ProgressBarController = ProgressBar.GetComponent<ProgressBar>();


	}

    /// <summary>
    /// Endless loop ticking every 0.03 s; the Lerp factor is 7 × fixedDeltaTime, so with 0.02 each
    /// tick moves 14% of the way, e.g. 0.6 toward 1 gives 0.656.
    /// </summary>
    IEnumerator UpdateIcon() {
        while (true) {
            yield return new WaitForSeconds(0.03f);
            transform.localScale = Vector3.Lerp(transform.localScale, target, 7 * Time.fixedDeltaTime);
            if (activeSlotIndex == currentSlotIndex && !isCanPlay) {
				var isNeedDownload = !session.IsSlotDownloaded(SlotInfo.Id) || SlotInfo.UpdateSlot;
                isCanPlay = !isNeedDownload;
            }
            if (!Icon.enabled) {
                Icon.enabled = true;
            }
        }
    }

    void OnBecameVisible() {
        LogUtil.D(this, "OnBecameVisible");
    }

    void OnBecameInvisible() {
        LogUtil.D(this, "OnBecameInvisible");
    }

    public void OnRefresh(int slotIndex, bool needSound) {
        activeSlotIndex = slotIndex;
        if (CenterOnClick != null) {
            if (slotIndex == CenterOnClick.ItemIndex) { // if needed slot is selected, then do center
                CenterOnClick.DoCenter(needSound);
                LogUtil.D(string.Format("Slot index [{0}] do center", slotIndex));
                target = normal;
            }
            else { // make item smaller
                target = preview;
                // Deselecting blocks Play until UpdateIcon re-checks after this item is selected
                // again.
                isCanPlay = false;
            }
        }

        RefreshSlotItem();
    }

    public void RefreshSlotItem() {
		var isNotDownloaded = !session.IsSlotDownloaded(SlotInfo.Id);
		var isNeedDownload = isNotDownloaded || SlotInfo.UpdateSlot;

		// Play and Demo share one condition: selected, downloaded and current, not in fun mode,
		// not downloading, and in real mode.
		PlayButton.SetActive(activeSlotIndex == currentSlotIndex && !isNeedDownload && !session.IsFun && !isDownloading && session.IsRealMode);
		DemoButton.SetActive(activeSlotIndex == currentSlotIndex && !isNeedDownload && !session.IsFun && !isDownloading && session.IsRealMode);

        // While the icon is not visible after the first refresh, only the download button is
        // updated, without the selection check, and badges and sizing are skipped.
        if (!Icon.isVisible && initialized && !isDownloading) {
            DownloadButton.SetActive(isNotDownloaded && !SlotInfo.ComingSoon);
            return;
        }
        else {
            Icon.color = isNeedDownload ? Constants.DisabledSlotGray : Constants.White;
            Icon.MakePixelPerfect();
            DownloadButton.SetActive(activeSlotIndex == currentSlotIndex && isNotDownloaded && !SlotInfo.ComingSoon && !isDownloading);
            UpdateButton.SetActive(activeSlotIndex == currentSlotIndex && session.IsSlotDownloaded(SlotInfo.Id) && SlotInfo.UpdateSlot && !isDownloading);
        }
        
        // Badges change only when neither the download nor the update button is shown; otherwise
        // they keep their previous state.
        if (!DownloadButton.activeSelf && !UpdateButton.activeSelf) {
            Soon.SetActive(SlotInfo.ComingSoon);
            NewSlot.SetActive(SlotInfo.NewSlot);
        }

        if (!initialized) initialized = true;

        // Item widget is the icon size plus 10, e.g. a 200×300 icon gives 210×310.
        GetComponent<UIWidget>().width = Icon.GetComponent<UIWidget>().width + 10;
        GetComponent<UIWidget>().height = Icon.GetComponent<UIWidget>().height + 10;
    }

    public void UpdateSlot() {
        PrepareDownloadSlot();
    }

    public void DownloadSlot() {
        PrepareDownloadSlot();
    }

    public void PrepareDownloadSlot() {
        var bytesAvailable = long.MaxValue;
        if (bytesAvailable < SlotInfo.NeedSize) {
            ShowInstallErrorDialog(SlotInfo.NeedSize);
        } else {
            // Bytes to MiB rounded to two places, e.g. 5,000,000 gives 4.77.
            var mb = SlotInfo.SlotSize / 1024D / 1024D;
            var labelName = SlotInfo.Name;
            ShowDownloadDialog(labelName, string.Format(Constants.DownloadSlots, Math.Round(mb, 2)));
        }
    }

    private void ShowDownloadDialog(string title, string message) {
        PopupManager.Open("DownloadSlot");
        // The opened popup is found by Unity's clone name; if it or its controller is missing, no
        // text or download action is attached.
        GameObject confirmDialog = GameObject.Find(string.Format("{0}(Clone)", "DownloadSlot"));
        if (confirmDialog != null) {
            var popupController = confirmDialog.GetComponent<DownloadSlotController>();
            if (popupController != null) {
                popupController.SetText(title, message);
                popupController.SetDownloadAction(() => {
                    DownloadButton.SetActive(false);
                    BeginDownload();
                });
            }
        }
    }

	/// <summary>
	/// The refresh runs while isDownloading is still false, so both buttons are hidden explicitly
	/// afterwards.
	/// </summary>
	private void BeginDownload() {
        LogUtil.D("loading slot " + SlotInfo.URL);

        ProgressBar.SetActive(true);

        RefreshSlotItem();

        DownloadButton.SetActive(false);
        UpdateButton.SetActive(false);
        isDownloading = true;

	    session.DownloadSlots(SlotInfo, OnSlotFinishedDownload, OnSlotErrorDownload, OnErrorListener, OnConnectionTimedOut, OnSlotProgressDownload);
    }
	
	private void OnSlotFinishedDownload(IHttpResponse response, string url) {
	    var bytes = response.GetBodyAsBinary();
        if (bytes != null) {
            // File name is the text after the last slash, e.g. …/slots/abc.zip saves abc.zip in
            // the documents path; FileMode.Create overwrites an existing file.
            string fileName = url.Substring(url.LastIndexOf("/") + 1);
            string path = PhoneUtils.GetPhoneDocumentsPath() + "/" + fileName;
            var file = new System.IO.FileStream(path, System.IO.FileMode.Create);
            file.Write(bytes, 0, bytes.Length);
            file.Close();

            // Version is recorded and UpdateSlot cleared only after the file is written, so the
            // next refresh can show Play.
            session.UpdateSlotVersion(SlotInfo.Id);
            SlotInfo.UpdateSlot = false;
        } else {
            PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots, true);
            LogUtil.D(string.Format("Error load slot by url [{0}]", url));
        }
	    ResetProgressBar();
        RefreshSlotItem();
    }

    private void OnSlotProgressDownload(HTTPRequest originalrequest, long downloaded, long downloadlength) {
        // Percentage of bytes received, e.g. 512 of 2048 gives 25; the bar's maximum is set to 100
        // on every call.
        var currentProgress = (float)downloaded / (float)downloadlength * 100;
        LogUtil.D("===>>>  Downloading progress: " + currentProgress.ToString("F2") + "%");
        ProgressBarController.MaxValue = 100;
        ProgressBarController.CurrentValue = currentProgress;
    }

    private void OnSlotErrorDownload(ErrorData errorData) {
        PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots, true);
        ResetProgressBar();
        RefreshSlotItem();
    }

    private void OnErrorListener(Exception e) {
        LogUtil.E(this, e.Message);
        NetworrkError();
    }

    private void OnConnectionTimedOut() {
        NetworrkError();
    }

	private void NetworrkError()
	{
		// Both exceptions and timeouts end here; the lost-connection popup follows the real or
		// demo mode.
		var popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
		PopupManager.Open(popupName);

	    ResetProgressBar();
        RefreshSlotItem();
    }

    private void ShowInstallErrorDialog(long notEnoughSize) {
        // Adds 307200 bytes before converting to MiB, e.g. 10,485,760 gives about 10.29.
        var mb = (notEnoughSize + 307200L) / 1024D / 1024D;
        var message = string.Format(Constants.InstallError, mb);
        NativeDialogs.Instance.ShowMessageBox(string.Empty, message, new[] {Constants.CloseBtn}, false, action => { });
    }

    public void PlayReal() {
        Play(false);
    }

    public void PlayFun() {
        Play(true);
    }

    /// <summary>
    /// Slot id and carousel index go to GamePrefs before any server call; the system popup stays
    /// open through the mode and state requests, and each error path closes it and shows a toast.
    /// </summary>
    private void Play(bool isFun) {
		if (!isCanPlay) return;

	    GamePrefs.Add("selectedSlot", SlotInfo.Id);
	    GamePrefs.Add("selectedSlotIndex", CenterOnClick != null ? CenterOnClick.ItemIndex : 0);
	    LogUtil.D(this, string.Format("Starting game [Id: {0}, name: {1}, minLevel: {2}]", SlotInfo.Id, SlotInfo.Name, SlotInfo.MinLevel));

		PopupManager.OpenSystemPopup();
		ServerHelper.SendRequest(new SetModeRequest(isFun), () => {
            session.IsFun = isFun;
            GetStateAndLoadGame();
		}, 
            error => {
                PopupManager.CloseSystemPopup();
                PhoneUtils.ShowToast(Constants.ServerError, true);
            });
    }

    private void GetStateAndLoadGame() {
        var stateRequest = new StateRequest(SlotInfo.Id);
        // Session bet limits are copied from the slot state before the slot menu opens.
        ServerHelper.SendRequest<SlotStateResponse>(stateRequest, response => {
            session.LifeBet = response.Settings.Bet4life;
            session.MaxBet = response.Settings.MaxBet;
            OpenSlotMenu();
        }, error => {
            PopupManager.CloseSystemPopup();
            PhoneUtils.ShowToast(Constants.ServerError, true);
        });
    }

	/// <summary>
	/// Null checks let error paths call this even when the bar was never set up.
	/// </summary>
	private void ResetProgressBar() {
        isDownloading = false;
		if (ProgressBar != null) ProgressBar.SetActive(false);
        if (ProgressBarController != null) ProgressBarController.Reset();
    }
}
