/*
 * Drives one slot tile in the demo slot list: the tile is greyed until its slot is downloaded, and
 * a play tap either starts the game or walks the download flow. PrepareDownloadSlot opens the
 * "DownloadSlotDemo" popup and wires its confirm action to BeginDownload, which hands
 * session.DownloadSlots callbacks that save the file, report progress or reset the tile on
 * failure. Playing online sends the mode request, then the state request, and only then opens the
 * slot menu, with a system popup shown across both calls.
 */
using System;
using System.IO;
using Core;
using Core.Server;
using Core.Server.Request;
using Core.Server.Response;
using Core.Server.Response.Game;
using BestHTTP;
using Core.Server.http;
using Core.Server.http.impl;
using UI.Cashbox;
using UnitySlot;
using UnityEngine;

public class SlotItemActionsDemo : BaseController {
	#region Serialized props
	public UI2DSprite Icon;
	public GameObject ProgressBar;
	public BoxCollider SlotCollider;
	
	public string SlotId;
	#endregion
	
	#region  Private props
	private bool initialized;
	private bool isDownloading;
	/// <summary>
	/// Cached result of session.IsSlotDownloaded from the last refresh; Play reads it to choose
	/// between starting and downloading.
	/// </summary>
	private bool isCanPlay;
	
	private SlotItemCenterOnClick CenterOnClick;
	private ProgressBar ProgressBarController;
	#endregion
	
	#region Public props
	public SlotInfo SlotInfo;
	public UIButton RootButton;
	public UI2DSprite DownloadedSprite;
	#endregion
	
	void Start() {
		// SlotInfo is resolved from SlotId here, so SlotId must be set before Start; most methods
		// below read SlotInfo.
		SlotInfo = SessionData.Instance.GetInfo(SlotId);
		initialized = false;
		
		CenterOnClick = this.gameObject.GetComponent<SlotItemCenterOnClick>();
		
		if (ProgressBar != null && ProgressBarController == null) {
			ProgressBarController = ProgressBar.GetComponent<ProgressBar>();
		}
		
		RefreshSlotItem();
	}
	
	void OnBecameVisible() {
		LogUtil.D(this, "OnBecameVisible");
	}
	
	void OnBecameInvisible() {
		LogUtil.D(this, "OnBecameInvisible");
	}
	
	public void OnRefresh(int slotIndex, bool needSound) {
		// Only the item whose index equals the list's selected index centers itself; the sound
		// flag is passed through to DoCenter.
		if (slotIndex == CenterOnClick.ItemIndex) {
			CenterOnClick.DoCenter(needSound);

			LogUtil.D(string.Format("Slot index [{0}] do center", slotIndex));
		} else {
			isCanPlay = false;
		}
		
		RefreshSlotItem();
	}
	
	public void RefreshSlotItem() {

        isCanPlay = session.IsSlotDownloaded(SlotInfo.Id);

		if (RootButton != null) {
			// Downloaded slots show white and others grey, on the button states, the downloaded
			// mark and the icon alike.
			RootButton.hover = isCanPlay ? Color.white : Color.grey;
            RootButton.defaultColor = isCanPlay ? Color.white : Color.grey;
		}
		
		if (DownloadedSprite != null) {
			DownloadedSprite.color = isCanPlay ? Color.white : Color.grey;
		}

		if (Icon != null) {
			Icon.color = isCanPlay ? Color.white : Color.grey;
		}

		if (!initialized) {
			initialized = true;
		}
	}
	
	public void UpdateSlot() {
		PrepareDownloadSlot();
	}

	public void DownloadSlot() {


		PrepareDownloadSlot();
	}
	
	public void PrepareDownloadSlot() {
		const long free = long.MaxValue;
		if (free < SlotInfo.NeedSize) {
			ShowInstallErrorDialog(SlotInfo.NeedSize);
		} else {
			// Show download dialog
			double sizeMb = (SlotInfo.SlotSize / 1024.0) / 1024.0;
			// The size is divided by 1024 twice and rounded to two places, e.g. 3,670,016 gives
			// 3.5 in the message.
			ShowDownloadDialog(string.Empty, string.Format(Constants.DownloadSlots, System.Math.Round(sizeMb, 2)));
		}
	}
	
	private void ShowDownloadDialog(string title, string message) {
		PopupManager.Open("DownloadSlotDemo");
		
		// The dialog is looked up by its instantiated "(Clone)" name; if no such object exists, no
		// download action is wired.
		GameObject confirmDialog = GameObject.Find("DownloadSlotDemo" + "(Clone)");
		
		if (confirmDialog != null) {
			DownloadSlotController downloadSlotController = confirmDialog.GetComponent<DownloadSlotController>();
			if (downloadSlotController != null) {
				downloadSlotController.SetText(SlotInfo.Title, message);
				downloadSlotController.SetDownloadAction(() => {
					BeginDownload();
				});
			}
		}
	}
	
	private void BeginDownload() {
		LogUtil.D("loading slot " + SlotInfo.URL);
		ProgressBar.SetActive(true);
		RefreshSlotItem();
		isDownloading = true;
		session.DownloadSlots(SlotInfo, OnSlotFinishedDownload, OnSlotErrorDownload, OnErrorListener, OnConnectionTimedOut, OnSlotProgressDownload);
	}

	private void OnSlotFinishedDownload(IHttpResponse response, string url) {
		byte[] data = response.GetBodyAsBinary();
		if (data != null) {
			// The file keeps the URL's last path segment, e.g. ".../slots/fruit.zip" is written as
			// fruit.zip in the documents folder; FileMode.Create overwrites an older copy.
			string FileName = url.Substring(url.LastIndexOf("/") + 1);

			string path = PhoneUtils.GetPhoneDocumentsPath() + "/" + FileName;
			FileStream _FileStream = new FileStream(path, FileMode.Create);
			_FileStream.Write(data, 0, data.Length);
			_FileStream.Close();

			if (ProgressBar != null) {
				ProgressBar.SetActive(false);
			}

			// The version and UpdateSlot are updated before RefreshSlotItem so the tile is
			// recolored from the new state.
			session.UpdateSlotVersion(SlotInfo.Id);
			SlotInfo.UpdateSlot = false;
			isDownloading = false;

			RefreshSlotItem();
		} else {
			PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots, true);
			LogUtil.D(string.Format("Error load slot by url [{0}]", url));

			ResetProgressBar();
			RefreshSlotItem();
		}
	}

	private void OnSlotProgressDownload(HTTPRequest originalRequest, long downloaded, long downloadLength) {
		// Progress is a percentage against a fixed maximum of 100, e.g. 512 of 2048 bytes gives
		// 25.
		float progress = (downloaded / (float)downloadLength) * 100;

		LogUtil.D("===>>>  Downloading progress: " + progress.ToString("F2") + "%");

		ProgressBarController.MaxValue = 100f;
		ProgressBarController.CurrentValue = progress;
	}

	private void OnSlotErrorDownload(ErrorData errorData) {
		PhoneUtils.ShowToast(Constants.ErrorDownloadingSlots, true);
		
		ResetProgressBar();
		RefreshSlotItem();
	}
	
	private void OnErrorListener(Exception e) {
		LogUtil.E(this, e.Message);

		NetworkError();
	}

	private void OnConnectionTimedOut() {
		NetworkError();
	}

	private void NetworkError() {
		string popupName = session.IsRealMode ? "LostConnection" : "LostConnectionDemo";
		PopupManager.Open(popupName);
		
		ResetProgressBar();
		RefreshSlotItem();
	}
	
	private void ShowInstallErrorDialog(long notEnoughSize) {
		const long reserveSpace = 307200L;
		
		// The shortfall is padded by 307200 before conversion, e.g. 1,048,576 + 307,200 =
		// 1,355,776, about 1.29 in the message.
		double sizeMb = ((notEnoughSize + reserveSpace) / 1024.0) / 1024.0;
		var message = string.Format(Constants.InstallError, sizeMb);
		
		NativeDialogs.Instance.ShowMessageBox(string.Empty, message, new[] { Constants.CloseBtn }, false, (action) => {
			
		});
	}
	
	public void PlayReal() {
		Play(false);
	}
	
	public void PlayFun() {
		Play(true);
	}
	
	private void Play(bool isFun) {

        string id = session.IsRealMode ? "fruit": session.SlotVariables.OfflineSlotId;
	    LogUtil.D("!!!!!! => " + id);
        // The offline slot is playable even when not marked downloaded; any other slot that isn't
        // downloaded falls through to the download prompt.
        if (isCanPlay || SlotId.Equals(session.SlotVariables.OfflineSlotId)) {
			GamePrefs.Add("selectedSlot", SlotInfo.Id);
			// SlotsList reads this saved index back to reselect the slot when the list is rebuilt.
			GamePrefs.Add("selectedSlotIndex", CenterOnClick != null ? CenterOnClick.ItemIndex : 0);
			
			LogUtil.D(this, string.Format("Starting game [Id: {0}, name: {1}, minLevel: {2}]", SlotInfo.Id, SlotInfo.Name, SlotInfo.MinLevel));
			if (session.IsOfflineMode) {
				OpenSlotMenu();
			} else {
				PopupManager.OpenSystemPopup();
				
				ServerHelper.SendRequest(new SetModeRequest(isFun), () => {
					
					// IsFun is changed only after the server accepts the mode.
					session.IsFun = isFun;

					GetStateAndLoadGame();
					
					
				}, (error) => {
					
					PopupManager.CloseSystemPopup();
					
					PhoneUtils.ShowToast(Constants.ServerError, true);
				});
			}
		} else {
			if (!isDownloading) {
				PrepareDownloadSlot();
			}
		}
	}
	
	private void GetStateAndLoadGame() {

        StateRequest request = new StateRequest(SlotInfo.Id);
		
		// Bets from the slot settings are stored before OpenSlotMenu so the game starts with them;
		// on error the system popup opened in Play is closed.
		ServerHelper.SendRequest<SlotStateResponse>(request, response => {
			session.LifeBet = response.Settings.Bet4life;
			
			session.MaxBet = response.Settings.MaxBet;
			
			OpenSlotMenu();

		}, (error) => {
			PopupManager.CloseSystemPopup();
				
			PhoneUtils.ShowToast(Constants.ServerError, true);
		});
	}
	
	private void ResetProgressBar() {
		// Shared by every failure path: it clears the downloading flag so a later tap can prompt
		// again, hides the bar and resets its value.
		isDownloading = false;
		
		if (ProgressBar != null) {
			ProgressBar.SetActive(false);
		}

		if (ProgressBarController != null) {
			ProgressBarController.Reset();
		}
	}
}
