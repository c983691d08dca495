using System;
using UnityEngine;

namespace UnitySlot
{
    /// <summary>
    /// What the game asks of the phone: orientation, app and device data, the market, mail and
    /// sms apps, and toasts.
    /// </summary>
    public static class PhoneUtils
    {
        private const string DeviceIdKey = "PhoneUtils.DeviceUniqueIdentifier";

        /// <summary>
        /// The text of the last toast shown, so a person or a test can see it.
        /// </summary>
        public static string LastToast { get; private set; }

        // The game plays in landscape; false turns the screen to portrait (payment pages).
        public static void ChangeOrientation(bool landscape)
        {
            Screen.orientation = landscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        public static string GetApplicationVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// An id made once for this install and kept in PlayerPrefs, so it stays the same on every
        /// start.
        /// </summary>
        public static string GetDeviceUniqueIdentifier()
        {
            string id = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(DeviceIdKey, id);
                PlayerPrefs.Save();
            }
            return id;
        }

        public static string GetPackage()
        {
            return Application.identifier;
        }

        public static string GetPhoneDocumentsPath()
        {
            return Application.persistentDataPath;
        }

        /// <summary>
        /// What the device reports: whether it can reach a network at all.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void OpenAppMarket(string appId)
        {
            Application.OpenURL("market://details?id=" + Uri.EscapeDataString(appId ?? string.Empty));
        }

        public static void SendEmailMessageTo(string subject, string body, string address)
        {
            Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}",
                address, Uri.EscapeDataString(subject ?? string.Empty), Uri.EscapeDataString(body ?? string.Empty)));
        }

        // On the phone the chosen address is sent back to the named object; here the mail app
        // is opened and the player types the address.
        public static void showEmailChooser(string callbackObjectName)
        {
            LogUtil.D(string.Format("[PhoneUtils] Email chooser for [{0}]", callbackObjectName));
            Application.OpenURL("mailto:");
        }

        public static void OpenSmsDirectory()
        {
            Application.OpenURL("sms:");
        }

        /// <summary>
        /// Shows a short message over the game; a long one stays longer on the phone.
        /// </summary>
        public static void ShowToast(string text, bool isLong = false)
        {
            LastToast = text;
            LogUtil.I(string.Format("[Toast{0}] {1}", isLong ? ", long" : string.Empty, text));
        }
    }
}
