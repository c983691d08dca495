/*
 * Drives the settings popup: tabs, sound, music and notification toggles, agreement acceptance and
 * a two-step personal-data form that is saved to the session and sent to the server. Start fills
 * the form from the session and restores the last tab, and OnDisable stores that tab and removes
 * the birth-date listener. Form fields are edited through native prompts and pickers. Their
 * callbacks validate the value, copy it into the field's label and its parent UIInput, and restyle
 * the field's background and warning icon. Moving to step 2 and saving both pass through a
 * SettingsFieldsChecker found in the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class SettingsController : BaseController {
	//Settings tabs
	public List<GameObject> ActiveTabList;
	public GameObject       SoundCheckbox;
	public GameObject       MusicCheckbox;
	public GameObject       NotificationCheckbox;

	//Version
	public UILabel VersionLabel;

	//Language object
	public GameObject Language;

	//Adress objects
	public GameObject FormStep1;
	public GameObject FormStep2;
	public UIInput    NameInput;
	public UIInput    SurnameInput;
	public UIInput    PatronymicInput;
	public UIInput    BirthDateInput;
	public UIToggle   MaleToggle;
	public UIToggle   FemaleToggle;
	public UIPopupList CountryPopup;
	public UIInput    TownInput;
	public UIInput    PhoneInput;
	public UIInput    PostindexInput;
	public UIInput    AddressInput;
	public UILabel    EmailLabel;
	public GameObject NameLabel;
	public GameObject SurnameLabel;
	public GameObject PatronymicLabel;
	public GameObject BirthDateLabel;
	public GameObject CountryLabel;
	public GameObject TownLabel;
	public GameObject PhoneLabel;
	public GameObject PostindexLabel;
	public GameObject AddressLabel;

	//User agreement
	public UIButton AcceptButton;
	public UILabel AcceptLabel;
	public UIToggle AcceptAgreementCheckbox;

	//Controls for change style in case focus to control
	public List<UIInput> UnityControls;

	/// <summary>
	/// Found with FindObjectOfType in Start, so a SettingsFieldsChecker must exist in the scene
	/// before GoToStep2 or SaveForm runs.
	/// </summary>
	private SettingsFieldsChecker fieldsChecker;
	/// <summary>
	/// Index of the shown tab in ActiveTabList. OnDisable saves it under SettingsActiveTab and
	/// Start reads it back.
	/// </summary>
	private int lastActiveTabIndex;
	/// <summary>
	/// Date last chosen in the native date picker. The default DateTime.MinValue means none was
	/// chosen, and OpenDatePicker then falls back to the session date.
	/// </summary>
	private DateTime newDate = new DateTime();

	/// <summary>
	/// Field whose prompt is open. OnInputOK and OnInputOKCheck act on whatever it holds when the
	/// dialog answers, so opening a second prompt first changes which field the first answer
	/// updates.
	/// </summary>
	private GameObject activeControl;

	/// <summary>
	/// These inputs and the country popup are switched off here, and the dialog callbacks set their
	/// values directly. SetStartState runs in Awake so the toggles' startsActive values are in
	/// place before the toggles start.
	/// </summary>
	private void Awake() {
		foreach (var controlws in UnityControls) {
			controlws.enabled = false;
		}
		CountryPopup.enabled = false;
		SetStartState();
	}

	private void Start() {
		PopupManager.SetDepthForChild(gameObject, 3);

		fieldsChecker = FindObjectOfType<SettingsFieldsChecker>();
		// Demo sessions always open on tab 0, and real sessions reopen the saved tab. A saved
		// index outside ActiveTabList's range makes GetTabByIndex throw.
		lastActiveTabIndex = session.IsRealMode? GamePrefs.GetInt("SettingsActiveTab", 0) : 0;
		SetActiveTab(GetTabByIndex(lastActiveTabIndex));

		FillCountryList();

		EventMessenger.Instance.AddListener<DateTime>("dateRefreshed", OnUserBirthdateRefresh);

		NameInput.value = session.FirstName;
		SurnameInput.value = session.LastName;
		PatronymicInput.value = session.MiddleName;
		// Uses the same dd.MM.yyyy pattern that SaveForm parses. For example, 5 March 1990 becomes
		// "05.03.1990".
		if(session.BirthDate != null)
		{
			BirthDateInput.value = session.BirthDate.Value.ToString("dd.MM.yyyy");
		} 
		else 
		{
			BirthDateInput.value = string.Empty;
		}
		// 0 selects male and 1 female; any other value leaves both toggles untouched. SaveForm
		// writes 0 when the male toggle is on and 1 otherwise.
		switch (session.Sex){
			case 0:
				MaleToggle.value = true;
				FemaleToggle.value = false;
				break;
			case 1:
				FemaleToggle.value = true;
				MaleToggle.value = false;
				break;
		}

		// Replaces the default that FillCountryList just set whenever the session already holds a
		// country.
		CountryPopup.value = (!string.IsNullOrEmpty(session.Country))? session.Country : session.GetDefaultCountry();
		TownInput.value = session.City;
		PhoneInput.value = StringUtil.FormatMobile(session.Mobile);
		PostindexInput.value = session.ZipCode;
		AddressInput.value = session.Address;
		VersionLabel.text = PhoneUtils.GetApplicationVersion();
		// Keeps the notification toggle in step with the session every 3.5 seconds for as long as
		// the coroutine lives.
		StartCoroutine(UpdateNotificationCheckBox());
		Language.SetActive(false);
		CutEmail(session.UserData.Profile.UserContact.Email);
	}

	/// <summary>
	/// Runs at start and also as the settigsPopup_changeEmail handler registered by ShowEmailPopup.
	/// It removes itself after running, so each registration fires once. The line limit is lifted
	/// while the text wraps, then set to one line with overflow ellipsis on.
	/// </summary>
	private void CutEmail(string email) {
		EmailLabel.overflowEllipsis = true;
		EmailLabel.maxLineCount = 0;
		string outputString;
		NGUIText.WrapText(email,out outputString);
		EmailLabel.text = outputString;
		EmailLabel.maxLineCount = 1;
		if(EventMessenger.Instance.IsEventExist("settigsPopup_changeEmail")) {
			EventMessenger.Instance.RemoveListener<string>("settigsPopup_changeEmail", CutEmail);
		}
	}

	private void FillLanguage() {
		Language.SetActive(true);
		UIPopupList langPopupList = Language.GetComponent<UIPopupList>();

		foreach (string language in Localization.knownLanguages) {
			langPopupList.AddItem(language);
		}
		langPopupList.value = Localization.language;
		// Applies the choice at once and stores it under AppLanguage. Constants, the top bar and
		// the version label refresh only after Localization.language changes, so they pick up the
		// new language.
		EventDelegate.Add(langPopupList.onChange, delegate{
			Localization.language = langPopupList.value;
			GamePrefs.Add("AppLanguage", langPopupList.value);
			Constants.Reload();
			TopBar.Instance.Refresh(false);
			VersionLabel.text = PhoneUtils.GetApplicationVersion();
		});
	}

	
	private void OnUserBirthdateRefresh(DateTime dateTime)
	{
		BirthDateInput.value = dateTime.ToString("dd.MM.yyyy");
	}
	
	/// <summary>
	/// Reloads the toggles from the session each time the app regains focus.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus == true)
		{
			SetStartState();
		}
	}
	
	private GameObject GetTabByIndex(int index){
		return ActiveTabList[index];
	}

	/// <summary>
	/// The loop has no exit of its own; Unity stops it when this object is disabled or destroyed.
	/// Only a missing UIToggle is guarded, so NotificationCheckbox itself must be assigned.
	/// </summary>
	private IEnumerator UpdateNotificationCheckBox() {
		while(true) {
			if(NotificationCheckbox.GetComponent<UIToggle>() != null && NotificationCheckbox.GetComponent<UIToggle>().value != session.IsShowNotification) {
				NotificationCheckbox.GetComponent<UIToggle>().value = session.IsShowNotification;
			}
			yield return new WaitForSeconds(3.5f);
		}
	}

	/// <summary>
	/// Pairs with Start: the tab index saved here is read back on the next open, and the listener
	/// added in Start is removed.
	/// </summary>
	private void OnDisable(){
		GamePrefs.Add("SettingsActiveTab", lastActiveTabIndex);
		EventMessenger.Instance.RemoveListener<DateTime>("dateRefreshed", OnUserBirthdateRefresh);
	}

	private void FillCountryList(){
		foreach (var countryName in session.GetCountryList())
		{
			CountryPopup.items.Add(countryName);
		}
		CountryPopup.value = session.GetDefaultCountry();
	}

	/// <summary>
	/// A tab tagged FormActiveTab always reopens at form step 1. The stored index is found by the
	/// tab's position in ActiveTabList.
	/// </summary>
	private void SetActiveTab(GameObject tab){
		DeactivateAllTabs();
		tab.SetActive(true);
		if (tab.tag.Equals("FormActiveTab")){
			GoToStep1();
		}
		lastActiveTabIndex = ActiveTabList.IndexOf(tab);
	}

	private void DeactivateAllTabs(){
		foreach (var tab in ActiveTabList){
			tab.SetActive(false);
		}
	}

	/// <summary>
	/// Music and notification set the toggle's current value, while sound and agreement set
	/// startsActive, the toggle's starting state.
	/// </summary>
	private void SetStartState(){
		if (MusicCheckbox != null){
			MusicCheckbox.GetComponent<UIToggle>().value = session.IsPlayMusic;
		}
		if (SoundCheckbox != null){
			SoundCheckbox.GetComponent<UIToggle>().startsActive = session.IsPlaySound;
		}
		if (NotificationCheckbox != null){
			NotificationCheckbox.GetComponent<UIToggle>().value = session.IsShowNotification;
		}
		if (AcceptAgreementCheckbox != null){
			AcceptAgreementCheckbox.startsActive = session.IsAcceptAgreement;
		}
	}

	/// <summary>
	/// Flips the session flag, then asks the object tagged VolumeButton, if any, to update.
	/// DontRequireReceiver stops SendMessage from reporting an error when no handler exists.
	/// </summary>
	public void RevertMusicState(){
		session.IsPlayMusic = !session.IsPlayMusic;
		var soundButtonObject = GameObject.FindGameObjectWithTag("VolumeButton");
		if (soundButtonObject != null){
			soundButtonObject.SendMessage("ChangeMusicStateMessage", SendMessageOptions.DontRequireReceiver);    
		}
	}
	
	public void RevertSoundState(){
		session.IsPlaySound = !session.IsPlaySound;
		var soundButtonObject = GameObject.FindGameObjectWithTag("VolumeButton");
		if (soundButtonObject != null){
			soundButtonObject.SendMessage("ChangeSoundStateMessage", SendMessageOptions.DontRequireReceiver);    
		}
		LogUtil.D(this, "session.isPlaySound: " + session.IsPlaySound);
	}

	/// <summary>
	/// Turning notifications off also removes all pending ones. IsNotificationSettingChanged is set
	/// after either change.
	/// </summary>
	public void RevertNotificationState() {
		session.IsShowNotification = !session.IsShowNotification;
		if (!session.IsShowNotification){
			NotificationCenter.Instance.RemoveAllNotification();
		}
		session.IsNotificationSettingChanged = true;
		LogUtil.D(this, "session.isShowNotification: " + session.IsShowNotification);
	}

	/// <summary>
	/// Once accepted, the checkbox is forced on and the button disabled. Before that, the button is
	/// enabled only while the checkbox is ticked.
	/// </summary>
	public void CheckAcceptAgreement(){
		if (session.IsAcceptAgreement){
			AcceptLabel.text = Constants.AgreementAccepted;
			AcceptAgreementCheckbox.value = true;
			AcceptButton.isEnabled = false;
		} else {
			AcceptLabel.text = Constants.AgreementAccept;
			AcceptButton.isEnabled = AcceptAgreementCheckbox.value;
		}
	}

	/// <summary>
	/// The popup closes here only when a listener for cashOut_settingsPopupClosed exists; otherwise
	/// it stays open and shows the accepted state.
	/// </summary>
	public void AcceptAgreement(){
		session.IsAcceptAgreement = true;
		CheckAcceptAgreement();
		if (EventMessenger.Instance.IsEventExist("cashOut_settingsPopupClosed"))
		{
			EventMessenger.Instance.Broadcast("cashOut_settingsPopupClosed");
			PopupManager.Close ("Setting");
		}
	}

	public void GoToStep1(){
		GoToStep(FormStep1);
	}

	/// <summary>
	/// Stays on step 1 and shows the checker's combined messages when any required step-1 field is
	/// empty.
	/// </summary>
	public void GoToStep2(){
		string errorMessageStep1;
		if (fieldsChecker.CheckStep1(out errorMessageStep1)){
			GoToStep(FormStep2);
		} else {
			PhoneUtils.ShowToast(errorMessageStep1, true);
		}
	}

	public void SaveForm()
	{
		string errorMessageStep2;
		// Each text field is stored trimmed, and empty or whitespace-only input is stored as
		// string.Empty.
		if (fieldsChecker.CheckStep2(out errorMessageStep2)){
			//Set new session to send on server
			session.FirstName = !string.IsNullOrEmpty(NameInput.value.Trim()) ? NameInput.value.Trim() : string.Empty;
			session.LastName = !string.IsNullOrEmpty(SurnameInput.value.Trim()) ? SurnameInput.value.Trim() : string.Empty;
			session.MiddleName = !string.IsNullOrEmpty(PatronymicInput.value.Trim()) ? PatronymicInput.value.Trim() : string.Empty;
			// The input must be in exact dd.MM.yyyy form, as Start and OnAddBirthdate write it;
			// any other text makes ParseExact throw FormatException.
			session.BirthDate = DateTime.ParseExact(BirthDateInput.value, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
			session.Sex = MaleToggle.value ? 0 : 1;
			// The country is read from CountryLabel, which OnAddCountryAction keeps in step with
			// CountryPopup. The default country is used when the label is empty.
			session.Country = !string.IsNullOrEmpty(CountryLabel.GetComponent<UILabel>().text) ? CountryLabel.GetComponent<UILabel>().text : session.GetDefaultCountry();
			session.City = !string.IsNullOrEmpty(TownInput.value) ? TownInput.value.Trim() : string.Empty;
			session.Mobile = !string.IsNullOrEmpty(PhoneInput.value.Trim()) ? PhoneInput.value.Trim() : string.Empty;
			session.ZipCode = !string.IsNullOrEmpty(PostindexInput.value.Trim()) ? PostindexInput.value.Trim() : string.Empty;
			session.Address = !string.IsNullOrEmpty(AddressInput.value.Trim()) ? AddressInput.value.Trim() : string.Empty;

			//Save new telephone numbers
			session.AddMobile(session.Mobile);

			//Send updated personal data to server
			PopupManager.OpenSystemPopup();
			// The system popup opened just above stays up until OnSavedSuccess closes it, after
			// the user dismisses the saved message.
			SaveUserData();
		} else {
			PhoneUtils.ShowToast(errorMessageStep2, true);
		}
	}

	/// <summary>
	/// The server callback shows a one-button native message. Dismissing it calls OnSavedSuccess.
	/// </summary>
	private void SaveUserData() {
		ServerHelper.SaveUserData(delegate{
			NativeDialogs.Instance.ShowMessageBox(Constants.NativeMessageSavedHeader, Constants.NativeMessageSavedText, new string[1]{
				Constants.DialogOkayButton
			}, false, OnSavedSuccess);
		});
	}

	private void OnSavedSuccess(string value){
		PopupManager.CloseSystemPopup();
		if (EventMessenger.Instance.IsEventExist("cashOut_settingsPopupClosed")){
			EventMessenger.Instance.Broadcast("cashOut_settingsPopupClosed");
			PopupManager.Close ("Setting");
		}
	}

	private void GoToStep(GameObject _toFormStep){
		FormStep1.SetActive(false);
		FormStep2.SetActive(false);
		_toFormStep.SetActive(true);
	}

	private bool isSoundEnabled() {
		if (!session.IsPlayMusic && !session.IsPlaySound)
		{
			return false;
		}
		return true;
	}

	private Rect toScreenRect(Rect rect)
	{
		var left_bottom = new Vector2(rect.x, rect.y);
		var right_bottom = left_bottom + new Vector2(rect.width, rect.height);
		left_bottom = GUIUtility.GUIToScreenPoint(left_bottom);
		right_bottom = GUIUtility.GUIToScreenPoint(right_bottom);
		return new Rect(left_bottom.x, left_bottom.y, right_bottom.x - left_bottom.x, right_bottom.y - left_bottom.y);
	}

	// Закрыть Settings попап
	public void OnClosePopup() {
		// The close event is broadcast only when a listener exists, but the popup closes in every
		// case.
		if (EventMessenger.Instance.IsEventExist("cashOut_settingsPopupClosed")) {
			EventMessenger.Instance.Broadcast("cashOut_settingsPopupClosed");
		}
		PopupManager.Close("Setting");
	}

	/// <summary>
	/// The picker is half the screen width wide and a fourteenth of it tall, centred across the
	/// screen. For a width of 1080, integer division gives 540 by 77 at x 270, y 77. The current
	/// country is preselected, or index 0 if it is not in the list.
	/// </summary>
	public void ShowCountryPicker() {
		float width = Screen.width / 2;
		float height = Screen.width / 14;
		Rect rect = new Rect ( (Screen.width - width) / 2f, height, width, height);
		int index = Array.IndexOf(session.GetCountryList (), CountryPopup.value);
		NativePicker.Instance.ShowSimplePicker(rect, session.GetCountryList(), (index > -1) ? index : 0, Constants.NativeInputCountryHeader, Constants.DialogCancelButton, Constants.DialogOkayButton, null, OnAddCountryAction, OnCanceledCountryAction);
	}

	/// <summary>
	/// Writes the chosen country to both the popup and the label, because SaveForm reads the label.
	/// </summary>
	private void OnAddCountryAction(long countryIndex){
		UISprite warningIco = CountryLabel.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
		UISprite background = CountryLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		var CountryStr = session.GetCountryByIndex(countryIndex);
		CountryPopup.value = CountryStr;
		CountryLabel.GetComponent<UILabel>().text = CountryStr;
		warningIco.enabled = false;
		background.spriteName = "textfields_anketa_normal";
	}

	/// <summary>
	/// If no country is set yet, it shows a field error and reopens the picker, so the dialog keeps
	/// coming back until a country is picked. The background gets the neutral style in both cases.
	/// </summary>
	protected void OnCanceledCountryAction(){
		LogUtil.D("[OnPickerCanceledAction]");
		UISprite background = CountryLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		if (String.IsNullOrEmpty(CountryLabel.GetComponent<UILabel>().text)){
			UISprite warningIco = CountryLabel.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
			string labelKey = CountryLabel.transform.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
			string labelName = Localization.Get(labelKey);
			warningIco.enabled = false;
			PhoneUtils.ShowToast (string.Format(Constants.FieldError, labelName), true);
			ShowCountryPicker();
		}
		background.spriteName = "textfields_anketa_good";
	}

	public void OpenDatePicker(){
		// Starts from the date picked earlier, else the session birth date, else a date 18 years
		// before today.
		DateTime date = (newDate != DateTime.MinValue)? newDate : (session.BirthDate != null)? session.BirthDate.Value : DateTime.Now.AddYears(-18);
		DateTime selectedDate = NativePicker.DateTimeForDate(date.Year, date.Month, date.Day);
		
		float width = Screen.width / 2;
		float height = Screen.width / 3;
		// For a screen 1080 wide: width 540 and height 360, so the rect is (270, 260, 540, 260).
		// It is then converted with GUIUtility.GUIToScreenPoint.
		Rect rect = new Rect ( (Screen.width - width) / 2f, height - 100, width, height - 100);
		NativePicker.Instance.ShowDatePicker(toScreenRect(rect), selectedDate, Constants.DialogCancelButton, Constants.DialogOkayButton, OnAddBirthdate, OnCancelBithDate);
	}

	/// <summary>
	/// Stores the picked date in newDate, so reopening the picker starts from it. The date is shown
	/// as dd.MM.yyyy in both the label and the input.
	/// </summary>
	private void OnAddBirthdate(long val){
		UISprite warningIco = BirthDateLabel.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
		UISprite background = BirthDateLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		newDate = NativePicker.ConvertToDateTime(val);
		NativePicker.Instance.HidePicker();
		warningIco.enabled = false;
		background.spriteName = "textfields_anketa_normal";
		BirthDateLabel.GetComponent<UILabel>().text = newDate.ToString("dd.MM.yyyy");
		BirthDateInput.value = newDate.ToString("dd.MM.yyyy");
	}

	private void OnCancelBithDate(){
		UISprite warningIco = BirthDateLabel.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
		UISprite background = BirthDateLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		warningIco.enabled = false;
		background.spriteName = "textfields_anketa_good";
	}

	/// <summary>
	/// The prompt is prefilled with the current phone and uses the given input mask. Its answer
	/// goes to OnAddPhoneAction.
	/// </summary>
	public void ShowPhonePopup() {
		NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, Constants.NativeInputPhoneHeader, PhoneInput.value, new string[2]{Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnAddPhoneAction, "x (xxx) xxx-xxxx", true, true);
	}

	/// <summary>
	/// On OK, an empty value marks the field bad and reopens the prompt. A value that
	/// StringUtil.FormatMobile turns into null clears the label and also reopens it. Cancel only
	/// restores the neutral style.
	/// </summary>
	private void OnAddPhoneAction(string value, string button){
		UISprite warningIco = PhoneLabel.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
		UISprite background = PhoneLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		string labelKey = PhoneLabel.transform.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
		string labelName = Localization.Get(labelKey);
		if (button.Equals(Constants.DialogOkayButton)) {
			if (string.IsNullOrEmpty(value)) {
				warningIco.enabled = true;
				warningIco.spriteName = "edit_check_1";
				background.spriteName = "textfields_anketa_bad";
				PhoneUtils.ShowToast (string.Format(Constants.FieldError, labelName), true);
				ShowPhonePopup();
			} else {
				var fieldValue = StringUtil.FormatMobile(value);
				if (fieldValue != null) {
					PhoneLabel.GetComponent<UILabel>().text = fieldValue;
					PhoneInput.value = StringUtil.FormatMobile(value);
					warningIco.enabled = false;
					background.spriteName = "textfields_anketa_normal";
				} else {
					PhoneUtils.ShowToast (Constants.PhoneFieldError, true);
					PhoneLabel.GetComponent<UILabel>().text = string.Empty;
					ShowPhonePopup();
				}
			}
		} else {
			warningIco.enabled = false;
			background.spriteName = "textfields_anketa_good";
		}
	}

	/// <summary>
	/// Acts only while no email is shown. It registers CutEmail so that a settigsPopup_changeEmail
	/// event from the registration popup fills the label.
	/// </summary>
	public void ShowEmailPopup()
	{
		if (string.IsNullOrEmpty(EmailLabel.text.Trim())){
			EventMessenger.Instance.AddListener<string>("settigsPopup_changeEmail", CutEmail);
			session.RegistrationPopupType = RegistrationType.Settings;
			PopupManager.Open("RegistrationPopup");
		}
	}

	public void ShowZipcodePopup() {
		NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, Constants.NativeInputZipcodeHeader, PostindexInput.value, new string[2]{Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnAddZipcodeAction, string.Empty, true, true);
	}

	/// <summary>
	/// The zip code must be exactly six characters. For example, "12345" clears both the input and
	/// the label and shows an error; cancel only restores the neutral style.
	/// </summary>
	private void OnAddZipcodeAction(string value, string button) {
		UISprite background = PostindexLabel.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		if (button.Equals(Constants.DialogOkayButton)) {
			if(value.Length != 6) {
				PostindexInput.value = string.Empty;
				PostindexLabel.GetComponent<UILabel>().text = string.Empty;
				PhoneUtils.ShowToast (Constants.PostindexFieldError, true);
			} else {
				PostindexLabel.GetComponent<UILabel>().text = value;
				PostindexInput.value = value;
				background.spriteName = "textfields_anketa_normal";
			}
		} else {
			background.spriteName = "textfields_anketa_good";
		}
	}

	/// <summary>
	/// The prompt's title is the localized text keyed by the field's HiddenInputLabel child, and it
	/// is prefilled with the label's current text.
	/// </summary>
	public void OnInputPopup(GameObject input) {
		activeControl = input;
		string labelKey = activeControl.transform.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
		string labelName = Localization.Get(labelKey);
		NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, labelName, activeControl.GetComponent<UILabel>().text, new string[]{Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnInputOK, string.Empty, false, true);
	}

	/// <summary>
	/// An empty value is accepted here; only fields whose name contains "Name" are checked.
	/// </summary>
	private void OnInputOK(string value, string button){
		value = value.Trim();
		if (button.Equals(Constants.DialogOkayButton)){
			if (activeControl.name.Contains("Name")){
				// The match is anchored only at the start, so comparing it with the whole value
				// requires every character to be a Latin or Cyrillic letter. For example, "Anna"
				// passes, while "Anna1" matches only "Anna" and is rejected.
				var reg = System.Text.RegularExpressions.Regex.Match(value, "^([а-яёa-z]{1,})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (!reg.Value.Equals(value)){
					SetFieldInvald(activeControl, Constants.FieldFillError);
					return;
				}
			}
			SetFielfValid(activeControl, value);
			activeControl.GetComponent<UILabel>().text = value;
		} else {
			SetFieldNormal(activeControl);
		}
	}

	public void OnInputPopupWithCheck(GameObject input){
		activeControl = input;
		string labelKey = activeControl.transform.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
		string labelName = Localization.Get(labelKey);
		NativeDialogs.Instance.ShowPromptMessageBox(string.Empty, labelName, activeControl.GetComponent<UILabel>().text, new string[]{Constants.DialogOkayButton, Constants.DialogCancelButton}, false, OnInputOKCheck, string.Empty, false, true);
	}

	/// <summary>
	/// Unlike OnInputOK, an empty value is rejected and the prompt reopens. A City field also
	/// allows spaces, hyphens and digits, so "Saint-Louis 2" passes.
	/// </summary>
	private void OnInputOKCheck(string value, string button){
        value = value.Trim();
		if (button.Equals(Constants.DialogOkayButton)){
			if (string.IsNullOrEmpty(value.Trim())){
				SetFieldInvald(activeControl, Constants.FieldError);
				OnInputPopupWithCheck(activeControl);
			} else {
				if (activeControl.name.Contains("Name")){
					var reg = System.Text.RegularExpressions.Regex.Match(value, "^([а-яёa-z]{1,})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (!reg.Value.Equals(value)){
						SetFieldInvald(activeControl, Constants.FieldFillError);
						return;
					}
				} else if (activeControl.name.Contains("City")) {
					var reg = System.Text.RegularExpressions.Regex.Match(value, "^([а-яёa-z\\s\\-0-9]{1,})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (!reg.Value.Equals(value)){
						SetFieldInvald(activeControl, Constants.FieldFillError);
						return;
					}
				}

				SetFielfValid(activeControl, value);
				activeControl.GetComponent<UILabel>().text = value;
			}
		} else {
			SetFieldNormal(activeControl);
		}
	}

	/// <summary>
	/// The control needs WarningIcon and Background children and a UIInput on its parent. The field
	/// name comes from activeControl's HiddenInputLabel.
	/// </summary>
	private void GetAdditionalControls(GameObject control, out UIInput parentInput, out UISprite warningIco, out UISprite background, out string fieldLabel){
		parentInput = control.transform.parent.gameObject.GetComponent<UIInput>();
		warningIco = control.transform.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
		background = control.transform.FindChild("Background").gameObject.GetComponent<UISprite>();
		string labelKey = activeControl.transform.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
		fieldLabel = Localization.Get(labelKey);
	}

	/// <summary>
	/// The value is written into the parent UIInput, which is where SaveForm reads it from.
	/// </summary>
	private void SetFielfValid(GameObject control, string value){
		UIInput parentInput;
		UISprite warningIco;
		UISprite background;
		string fieldLabel;
		GetAdditionalControls(control, out parentInput, out warningIco, out background, out fieldLabel);
		warningIco.enabled = false;
		background.spriteName = "textfields_anketa_normal";
		parentInput.value = value;
	}

	/// <summary>
	/// errorText is a format string whose {0} receives the localized field name.
	/// </summary>
	private void SetFieldInvald(GameObject control, string errorText){
		UIInput parentInput;
		UISprite warningIco;
		UISprite background;
		string fieldLabel;
		GetAdditionalControls(control, out parentInput, out warningIco, out background, out fieldLabel);
		warningIco.enabled = true;
		warningIco.spriteName = "edit_check_1";
		background.spriteName = "textfields_anketa_bad";
		PhoneUtils.ShowToast (string.Format(errorText, fieldLabel), true);
	}

	/// <summary>
	/// Uses the neutral style, as after a dialog is cancelled.
	/// </summary>
	private void SetFieldNormal(GameObject control){
		UIInput parentInput;
		UISprite warningIco;
		UISprite background;
		string fieldLabel;
		GetAdditionalControls(control, out parentInput, out warningIco, out background, out fieldLabel);
		warningIco.enabled = false;
		background.spriteName = "textfields_anketa_good";
	}

	private string GetDisplayedText(UILabel label)
    {
        if (label.fontSize > label.finalFontSize)
        { // ellipsis was applied
            return label.text;
        }
        else
        {
            return label.text;
        }
    }
}
