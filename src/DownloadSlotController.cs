/*
 * Holds a title, a description and a download callback that other code sets. Starting the download
 * runs the callback, if one is set, and then closes this popup under the name that matches real or
 * demo mode.
 */
using UnityEngine;
using System;
using Core.Server;

public class DownloadSlotController : MonoBehaviour
{

    public UILabel title;
    public UILabel description;

    private Action downloadAction;

    public void SetText(string title, string description)
    {
        // Null or empty text leaves the label's current text in place.
        if (this.title != null && !string.IsNullOrEmpty(title))
        {
            this.title.text = title;
        }

        if (this.description != null && !string.IsNullOrEmpty(description))
        {
            this.description.text = description;
        }
    }

    public void SetDownloadAction(Action action)
    {
        downloadAction = action;
    }

    public void StartDownload()
    {
        if (downloadAction != null)
        {
            downloadAction();
        }

        string popupType = (SessionData.Instance.IsRealMode == true) ? "DownloadSlot" : "DownloadSlotDemo";
        PopupManager.Close(popupType);
    }
}
