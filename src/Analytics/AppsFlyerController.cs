/*
 * Takes an attribution JSON payload and sends its campaign referrer and click id to the server.
 * Start configures the AppsFlyer SDK unless the session is offline, and it keeps the object alive
 * across scene loads. When didReceiveConversionData gets a payload, it stores the values in fields
 * and starts UpdateData. UpdateData retries the server calls while the session's CanChangeReferrer
 * or CanChangeTransactionId flags stay set.
 */
using System;
using System.Collections;
using Analytics.Data;
using Newtonsoft.Json;
using UnityEngine;

namespace Analytics
{
    public class AppsFlyerController : BaseController
    {
        private string Referrer;

        private string TransactionId;

        private long countLaunch = 0;

        private void Awake()
        {
            // Reads the stored launch count, which defaults to 0 when absent; it is only logged
            // here.
            countLaunch = GamePrefs.GetLong("launchCount", 0);
            DontDestroyOnLoad(this);
            LogUtil.D("[AppsFlyerController] countLaunch => " + countLaunch);
        }

        // Use this for initialization
        void Start()
        {
            if (session.IsOfflineMode)
                return;

            string appsFlyerKey = "YOUR_APPSFLYER_DEV_KEY";
            AppsFlyer.setAppsFlyerKey(appsFlyerKey);
            AppsFlyer.setAppID(Application.identifier);
            StartCoroutine(GetConversionData());
        }
        
        IEnumerator GetConversionData()
        {
            // Polls at most four times, 30 seconds apart, and stops early once either session flag
            // is set; nothing else uses the result.
            for (int i = 0; i < 4; i++)
            {
                if (session.CanChangeReferrer || session.CanChangeTransactionId)
                    break;

                yield return new WaitForSeconds(30);
            }

            yield return null;
        }

        private void CallReceiveConversionData(string s)
        {
        }

        public void didReceiveConversionData(string conversionData)
        {
            // A JSON "null" payload gives null, in which case nothing is updated.
            ConversionData data = JsonConvert.DeserializeObject<ConversionData>(conversionData);

            if (data != null)
            {
                print(data.ToString());
               
                // GetReferrer is the Base64-decoded campaign; an empty value leaves nothing to
                // send, so the referrer flag is turned off.
                if (!string.IsNullOrEmpty(data.GetReferrer))
                    Referrer = data.GetReferrer;
                else
                    session.CanChangeReferrer = false;
           
                // The literal "{clickid}" token, in any letter case, is treated like a null or
                // empty click id.
                if (!string.IsNullOrEmpty(data.ClickId) && !(data.ClickId).Equals("{clickid}", StringComparison.OrdinalIgnoreCase))
                    TransactionId = data.ClickId;
                else
                    session.CanChangeTransactionId = false;

                StartCoroutine(UpdateData());
            }
        }

        IEnumerator UpdateData()
        {
            int counter = 1;

            // The counter starts at 1 and must stay below 5, so there are at most four passes, 5
            // seconds apart; the loop also ends once both flags are cleared.
            while (counter < 5 && (session.CanChangeReferrer || session.CanChangeTransactionId))
            {
                LogUtil.D("Trying update referrer and transaction id. Retry count => " + counter);

                if (session.CanChangeReferrer && !string.IsNullOrEmpty(Referrer))
                {
                    ServerHelper.ChangeReferrer(Referrer, success =>
                    {
                        if (success)
                        {
                            PlayerPrefs.SetString("googleReferrer", Referrer);
                        }

                        // The flag is cleared whether or not the change succeeded, so the request
                        // is not retried after a reply; only a success saves the referrer locally.
                        session.CanChangeReferrer = false; 
                    });
                }

                if (session.CanChangeTransactionId && !string.IsNullOrEmpty(TransactionId))
                {
                    ServerHelper.ChangeTransactionId(TransactionId, success =>
                    {
                        if (success)
                        {
                            session.CanChangeTransactionId = false;
                            PlayerPrefs.SetString("realTransactionId", TransactionId);
                        }

                        // As with the referrer, any reply ends further attempts, and only a
                        // success stores the id in PlayerPrefs.
                        session.CanChangeTransactionId = false; 
                    });
                }

                counter++;
                yield return new WaitForSeconds(5);
            }

            yield return 0;
        }
    }
}
