/*
 * Holds fixed data for bets, the demo cashier, the profile form and colours, plus one property per
 * user-facing text. Bet lists and colours are built anew on every read, so a caller may change
 * what it gets without affecting anyone else. The country and month lists are localized on first
 * read and cached in two fields until Reload builds them again, whereas each text property asks
 * Localization on every read. A list read before any language is loaded keeps whatever
 * Localization returned then, until Reload runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed data and its user-facing texts. Each text is read from Localization under
/// the member's own name on every use, so it follows the current language; where no text is
/// loaded the key itself comes back.
/// </summary>
public static class Constants
{
    // English names; each is also its Localization key (see Reload).
    private static readonly string[] CountryNames = { "Russia", "Ukraine", "Belarus", "Kazakhstan" };

    /// <summary>
    /// Indexed from 0, so MonthsArray[0] is the text for January; Localize keeps this order.
    /// </summary>
    private static readonly string[] MonthNames =
    {
        "January", "February", "March", "April", "May", "June",
        "July", "August", "September", "October", "November", "December"
    };

    /// <summary>
    /// Null until the first read of either list or the first Reload; Reload fills both together.
    /// </summary>
    private static string[] _countries;
    private static string[] _months;

    #region Data

    // Bets offered in demo (and offline) mode, for real play in dollars and in roubles.
    public static List<double> DemoBets
    {
        // A new list on each read, so a caller may sort or trim its copy freely.
        get { return new List<double> { 1, 2, 5, 10, 20, 50 }; }
    }

    public static List<double> UsdBets
    {
        // Same amounts as the demo bets, but a separate list.
        get { return new List<double> { 1, 2, 5, 10, 20, 50 }; }
    }

    public static List<double> RubBets
    {
        // Five times the dollar amounts, entry by entry: 10 becomes 50, 50 becomes 250.
        get { return new List<double> { 5, 10, 25, 50, 100, 250 }; }
    }

    // Coin packs of the demo cashier; DemoCashierItemsPrices holds the price of each, in the
    // same order.
    public static readonly int[] DemoCashierItems = { 1000, 5000, 10000, 50000 };

    /// <summary>
    /// Read with the same index as DemoCashierItems, so index 1 is 5000 coins at 3.99.
    /// </summary>
    public static readonly double[] DemoCashierItemsPrices = { 0.99, 3.99, 6.99, 29.99 };

    // Store product id of a coin pack, e.g. "coins_1000".
    public const string PurchaseItemFormat = "coins_{0}";

    // Countries of the profile form; the first one is the default.
    public static string[] CountriesArray
    {
        get
        {
            // Only the first read builds the lists; later reads return the cache without asking
            // Localization again.
            if (_countries == null)
            {
                // Reload fills the months too, so a first read here also localizes MonthsArray.
                Reload();
            }
            // The cached array itself is returned, so every caller shares it. Writing into it
            // changes what all later readers see until Reload replaces it.
            return _countries;
        }
    }

    public static string[] MonthsArray
    {
        get
        {
            // Same lazy path as CountriesArray; whichever list is read first builds both.
            if (_months == null)
            {
                Reload();
            }
            return _months;
        }
    }

    public static Color White
    {
        // A fresh opaque white on each read.
        get { return new Color(1f, 1f, 1f, 1f); }
    }

    // Tint of a slot icon whose game is not downloaded yet.
    public static Color DisabledSlotGray
    {
        // Half brightness on each colour channel, full alpha.
        get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
    }

    /// <summary>
    /// Builds the country and month lists again in the current language; called after the
    /// language is set or changed.
    /// </summary>
    public static void Reload()
    {
        // Both caches are replaced by new arrays; arrays handed out earlier keep the texts they
        // were built with.
        _countries = Localize(CountryNames);
        _months = Localize(MonthNames);
    }

    /// <summary>
    /// Returns a new array with the same length and order as keys, each entry being the
    /// Localization text for that key. For example, keys[3] "Kazakhstan" gives result[3].
    /// </summary>
    private static string[] Localize(string[] keys)
    {
        var result = new string[keys.Length];
        for (int i = 0; i < keys.Length; i++)
        {
            // With no text loaded for a key, the entry is the English name itself.
            result[i] = Localization.Get(keys[i]);
        }
        return result;
    }

    #endregion

    #region Texts

    /// <summary>
    /// Each key is the literal string written here, not derived from the property name. Renaming a
    /// property keeps its old key, and the key must match the loaded texts letter for letter.
    /// </summary>
    public static string AgreementAccept { get { return Localization.Get("AgreementAccept"); } }
    public static string AgreementAccepted { get { return Localization.Get("AgreementAccepted"); } }
    public static string BanMessage { get { return Localization.Get("BanMessage"); } }
    public static string BanTitle { get { return Localization.Get("BanTitle"); } }
    public static string BonusMoreInformation { get { return Localization.Get("BonusMoreInformation"); } }
    public static string CardPaymentSystemAccessError { get { return Localization.Get("CardPaymentSystemAccessError"); } }
    public static string CashBoxOutNotEnoughMoney { get { return Localization.Get("CashBoxOutNotEnoughMoney"); } }
    public static string CashBoxOutSumErrorMessage { get { return Localization.Get("CashBoxOutSumErrorMessage"); } }
    public static string CashBoxStatusBonusPlayed { get { return Localization.Get("CashBoxStatusBonusPlayed"); } }
    /// <summary>
    /// Status texts of a cash-out request, one property per status, read under their own keys like
    /// every text here.
    /// </summary>
    public static string CashOutStatusCanceled { get { return Localization.Get("CashOutStatusCanceled"); } }
    public static string CashOutStatusDel { get { return Localization.Get("CashOutStatusDel"); } }
    public static string CashOutStatusFin { get { return Localization.Get("CashOutStatusFin"); } }
    public static string CashOutStatusProc { get { return Localization.Get("CashOutStatusProc"); } }
    public static string CashOutStatusReady { get { return Localization.Get("CashOutStatusReady"); } }
    public static string CashboxAddCardNumber { get { return Localization.Get("CashboxAddCardNumber"); } }
    public static string CashboxAddMobileMessage { get { return Localization.Get("CashboxAddMobileMessage"); } }
    public static string CashboxAnotherSum { get { return Localization.Get("CashboxAnotherSum"); } }
    public static string CashboxCsrdholderName { get { return Localization.Get("CashboxCsrdholderName"); } }
    public static string CashboxEnterOtherSumMessage { get { return Localization.Get("CashboxEnterOtherSumMessage"); } }
    public static string CashboxInputSumErrorMessage { get { return Localization.Get("CashboxInputSumErrorMessage"); } }
    public static string CashboxMessageOutSuccess { get { return Localization.Get("CashboxMessageOutSuccess"); } }
    public static string CashboxNewCard { get { return Localization.Get("CashboxNewCard"); } }
    public static string CashboxOutWarningMessage { get { return Localization.Get("CashboxOutWarningMessage"); } }
    public static string CashboxSelectMobileErrorMessage { get { return Localization.Get("CashboxSelectMobileErrorMessage"); } }
    public static string CloseBtn { get { return Localization.Get("CloseBtn"); } }
    public static string DefaultErrorMessage { get { return Localization.Get("DefaultErrorMessage"); } }
    public static string DialogAddButton { get { return Localization.Get("DialogAddButton"); } }
    public static string DialogCancelButton { get { return Localization.Get("DialogCancelButton"); } }
    public static string DialogCloseButton { get { return Localization.Get("DialogCloseButton"); } }
    public static string DialogMobileTitleLbl { get { return Localization.Get("DialogMobileTitleLbl"); } }
    public static string DialogOkayButton { get { return Localization.Get("DialogOkayButton"); } }
    public static string DialogSmsDirectoryButton { get { return Localization.Get("DialogSmsDirectoryButton"); } }
    public static string DialogTitleLbl { get { return Localization.Get("DialogTitleLbl"); } }
    public static string DownloadSlots { get { return Localization.Get("DownloadSlots"); } }
    public static string EmailConfirmSuccess { get { return Localization.Get("EmailConfirmSuccess"); } }
    public static string EmailConfirmed { get { return Localization.Get("EmailConfirmed"); } }
    public static string EmailFieldError { get { return Localization.Get("EmailFieldError"); } }
    public static string EmailNotConfirmed { get { return Localization.Get("EmailNotConfirmed"); } }
    public static string ErrorDownloadingSlots { get { return Localization.Get("ErrorDownloadingSlots"); } }
    public static string FieldError { get { return Localization.Get("FieldError"); } }
    public static string FieldFillError { get { return Localization.Get("FieldFillError"); } }
    public static string IncorrectPassword { get { return Localization.Get("IncorrectPassword"); } }
    public static string InstallError { get { return Localization.Get("InstallError"); } }
    public static string MobileBillingSuccessMessage { get { return Localization.Get("MobileBillingSuccessMessage"); } }
    public static string NativeInputCountryHeader { get { return Localization.Get("NativeInputCountryHeader"); } }
    public static string NativeInputNameHeader { get { return Localization.Get("NativeInputNameHeader"); } }
    public static string NativeInputPasswordRestore { get { return Localization.Get("NativeInputPasswordRestore"); } }
    public static string NativeInputPhoneHeader { get { return Localization.Get("NativeInputPhoneHeader"); } }
    public static string NativeInputZipcodeHeader { get { return Localization.Get("NativeInputZipcodeHeader"); } }
    public static string NativeMessageSavedHeader { get { return Localization.Get("NativeMessageSavedHeader"); } }
    public static string NativeMessageSavedText { get { return Localization.Get("NativeMessageSavedText"); } }
    public static string PasswordEmptyError { get { return Localization.Get("PasswordEmptyError"); } }
    public static string PhoneFieldError { get { return Localization.Get("PhoneFieldError"); } }
    public static string PostindexFieldError { get { return Localization.Get("PostindexFieldError"); } }
    public static string ProfileFilled { get { return Localization.Get("ProfileFilled"); } }
    public static string ProfileNotFilled { get { return Localization.Get("ProfileNotFilled"); } }
    public static string RestorePasswordMessage { get { return Localization.Get("RestorePasswordMessage"); } }
    public static string RestoreWrongPasswordMessage { get { return Localization.Get("RestoreWrongPasswordMessage"); } }
    public static string ServerError { get { return Localization.Get("ServerError"); } }
    public static string SupportMessageField { get { return Localization.Get("SupportMessageField"); } }
    public static string SupportMessageFieldError { get { return Localization.Get("SupportMessageFieldError"); } }
    public static string SupportNameFieldError { get { return Localization.Get("SupportNameFieldError"); } }
    public static string SupportShortSubject1 { get { return Localization.Get("SupportShortSubject1"); } }
    public static string SupportShortSubject2 { get { return Localization.Get("SupportShortSubject2"); } }
    public static string SupportSubject { get { return Localization.Get("SupportSubject"); } }
    public static string SupportSubjectField { get { return Localization.Get("SupportSubjectField"); } }
    public static string SupportSuccessMessage { get { return Localization.Get("SupportSuccessMessage"); } }
    public static string SupportSuccessTitle { get { return Localization.Get("SupportSuccessTitle"); } }
    public static string TitleError { get { return Localization.Get("TitleError"); } }
    public static string TitleSuccess { get { return Localization.Get("TitleSuccess"); } }
    public static string UnexpectedServerResponse { get { return Localization.Get("UnexpectedServerResponse"); } }
    public static string UnknownServerError { get { return Localization.Get("UnknownServerError"); } }
    public static string VisaBillingFailureMessage { get { return Localization.Get("VisaBillingFailureMessage"); } }
    public static string VisaBillingSuccessMessage { get { return Localization.Get("VisaBillingSuccessMessage"); } }
    public static string VisaReBillingSuccessMessage { get { return Localization.Get("VisaReBillingSuccessMessage"); } }

    #endregion
}
