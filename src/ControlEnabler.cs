/*
 * Shows, hides or blocks clicks on its GameObject according to session flags, each time the object
 * is enabled. OnEnable reads the real-mode, USD and English flags from SessionData. Setting picks
 * which flag decides, and Restriction picks whether the result switches the whole object or only
 * its BoxCollider. The flags are read only in OnEnable, so a change takes effect on the next
 * enable.
 */
using UnityEngine;
using Core.Server;

public enum SettingList {
    UseCashierStatus,
    UseCurrency,
    UseCurrencyAndLanguage
}

public enum RestrictionList {
    DisableObject,
    DisableClick
}

public class ControlEnabler : MonoBehaviour {
    public SettingList Setting;
    public RestrictionList Restriction;
    public bool InvertRestriction;

    private GameObject         thisGameObject;
    private BoxCollider        thisCollider;

    private void OnEnable() {
        var cashierStatus   = SessionData.Instance.IsRealMode;
        var isUsd           = SessionData.Instance.IsUSD;
        var isEnglish       = SessionData.Instance.IsEnglish;

        thisGameObject = gameObject;
        // This is null when the object has no BoxCollider, and only the DisableClick branches use
        // it.
        thisCollider = thisGameObject.GetComponent<BoxCollider>();
        switch (Setting) {
            case SettingList.UseCashierStatus:
                if (Restriction == RestrictionList.DisableObject) {
                    if (InvertRestriction == false) {
                        // Deactivating inside OnEnable turns this object off, so the check runs
                        // again only when something re-enables it.
                        thisGameObject.SetActive(cashierStatus);
                    } else if (InvertRestriction == true) {
                        thisGameObject.SetActive(!cashierStatus);
                    }
                } else if (Restriction == RestrictionList.DisableClick) {
                    if (InvertRestriction == false) {
                        thisCollider.enabled = cashierStatus;
                    } else if (InvertRestriction == true) {
                        thisCollider.enabled = !cashierStatus;
                    }
                }
                break;
            // This case and the next ignore InvertRestriction, and the target is on only when the
            // currency is not USD (and, in the next case, the language is not English).
            case SettingList.UseCurrency:
                if (Restriction == RestrictionList.DisableObject) {
                    thisGameObject.SetActive(!isUsd);
                } else if (Restriction == RestrictionList.DisableClick) {
                    thisCollider.enabled = !isUsd;
                }
                break;
            case SettingList.UseCurrencyAndLanguage:
                if (Restriction == RestrictionList.DisableObject) {
                    thisGameObject.SetActive(!isUsd && !isEnglish);
                } else if (Restriction == RestrictionList.DisableClick) {
                    thisCollider.enabled = !isUsd && !isEnglish;
                }
                break;
                

        }

    }
}
