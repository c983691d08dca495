// The account popups as their prefabs would hold them: each controller with the inputs, labels, buttons
// and checkboxes its code uses, a button being a child whose click calls the controller's method. And
// the words that a person uses on popups in every scene: popup / close, tap, dialog, pick, roll, email,
// back (the device's back key), continue, exit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class AccountPopups
    {
        /// <summary>
        /// Makes the child named name under parent a clickable NGUI button whose onClick list runs
        /// onClick. It returns the GameObject so callers can add a label, toggle or input to the
        /// same object. Tap later finds such objects by their UIButton and their name, so the name
        /// given here is also the word a person types after tap.
        /// </summary>
        private static GameObject Button(GameObject parent, string name, EventDelegate.Callback onClick)
        {
            var go = Scenes.Child(parent, name);
            EventDelegate.Add(go.AddComponent<UIButton>().onClick, onClick);
            return go;
        }

        /// <summary>
        /// Adds only a UILabel and no button, so Tap cannot reach it; Show still prints it when its
        /// text is not empty.
        /// </summary>
        private static UILabel Label(GameObject parent, string name)
        {
            return Scenes.Child(parent, name).AddComponent<UILabel>();
        }

        // The X button, closing the popup it sits on.
        private static GameObject CloseButton(GameObject popup)
        {
            // The UIButton gets no onClick here. It makes the object findable by Tap as Close, and
            // the ClosePopup component beside it does the closing.
            var go = Scenes.Child(popup, "Close");
            go.AddComponent<UIButton>();
            go.AddComponent<ClosePopup>();
            return go;
        }

        // A checkbox that shows its state and calls onClick when tapped.
        private static GameObject Checkbox(GameObject parent, string name, EventDelegate.Callback onClick)
        {
            // The toggle sits on the same object as the button. Unity's SendMessage delivers a
            // Tap's OnClick to every component of the object that has such a method, so the
            // message reaches both, and Show reports the toggle as on or off.
            var go = Button(parent, name, onClick);
            go.AddComponent<UIToggle>();
            return go;
        }

        // A drop-down whose label shows the chosen item, as NGUI's popup list drives its label.
        private static UIPopupList PopupList(GameObject go, UILabel shown)
        {
            var list = go.AddComponent<UIPopupList>();
            // While onChange runs, UIPopupList.current is the list whose change is being reported,
            // so the lambda copies that list's chosen value into the shown label. The list lives
            // on go, next to any button already there.
            EventDelegate.Add(list.onChange, () => shown.text = UIPopupList.current.value);
            return list;
        }

        // A form field: the input that keeps the value, over the label a person taps, with the warning
        // icon, the background and the hidden caption (its localization key) that the field checks use.
        private static UIInput Field(GameObject parent, string name, string key, Action<GameObject> onTap)
        {
            // Each field is two objects: the input is the child nameInput (for example
            // FirstNameInput), and the tappable label is its child name (FirstName). Setting
            // input.label lets the UIInput draw its value through that label, and Setting reads
            // the label objects back through it for the field checker.
            var input = Scenes.Child(parent, name + "Input").AddComponent<UIInput>();
            var label = FieldLabel(input.gameObject, name, key, onTap);
            input.label = label.GetComponent<UILabel>();
            return input;
        }

        private static GameObject FieldLabel(GameObject parent, string name, string key, Action<GameObject> onTap)
        {
            // label is declared before the button is made so the click lambda captures the
            // variable, which holds the finished button by the time any click runs. onTap then
            // receives the label GameObject itself, not the input.
            GameObject label = null;
            label = Button(parent, name, () => onTap(label));
            label.AddComponent<UILabel>();
            Scenes.Child(label, "WarningIcon").AddComponent<UISprite>();
            Scenes.Child(label, "Background").AddComponent<UISprite>();
            // The caller's caption key, for instance settings_first_name, goes onto this hidden
            // child's UILocalize.
            Scenes.Child(label, "HiddenInputLabel").AddComponent<UILocalize>().key = key;
            return label;
        }

        [Prefab("Prefabs/Popup/RegistrationPopup")]
        private static GameObject Registration()
        {
            var go = new GameObject("RegistrationPopup");
            var c = go.AddComponent<RegistrationPopupController>();
            c.EmailInput = Scenes.Child(go, "EmailInput").AddComponent<UIInput>();
            c.TitleLocalize = Scenes.Child(go, "Title").AddComponent<UILocalize>();
            c.MainTextLocalize = Scenes.Child(go, "Text").AddComponent<UILocalize>();
            // Email opens the native input through ShowNativeInput. An address can also arrive
            // through the email word in Words, which sends onReceivedEmail to this controller.
            Button(go, "Email", c.ShowNativeInput);
            Button(go, "Continue", c.ContinueRegistration);
            CloseButton(go);
            return go;
        }

        [Prefab("Prefabs/Popup/PasswordRestorePopup")]
        private static GameObject PasswordRestore()
        {
            var go = new GameObject("PasswordRestorePopup");
            var c = go.AddComponent<PasswordRestorePopupController>();
            c.PasswordInput = Scenes.Child(go, "PasswordInput").AddComponent<UIInput>();
            c.EmailLabel = Label(go, "Email");
            // Unlike the other popups, this one keeps its close button on the controller, which
            // gets the GameObject.
            c.CloseBtn = CloseButton(go);
            Button(go, "Restore", c.RestorePassword);
            Button(go, "Password", c.ShowNativeInput);
            Button(go, "SetPassword", c.SetPassword);
            // GetSupport takes an argument, and the Support button passes it as null.
            Button(go, "Support", () => c.GetSupport(null));
            return go;
        }

        [Prefab("Prefabs/Popup/Setting")]
        private static GameObject Setting()
        {
            var go = new GameObject("Setting");
            var c = go.AddComponent<SettingsController>();
            // The field checker shares the popup's root with the controller. Its four lists are
            // filled below, once the fields and labels exist.
            var checker = go.AddComponent<SettingsFieldsChecker>();

            var general = Scenes.Child(go, "GeneralTab");
            // Each checkbox's tap calls a Revert method of the controller, which also holds the
            // checkbox objects themselves.
            c.SoundCheckbox = Checkbox(general, "Sound", c.RevertSoundState);
            c.MusicCheckbox = Checkbox(general, "Music", c.RevertMusicState);
            c.NotificationCheckbox = Checkbox(general, "Notifications", c.RevertNotificationState);
            c.VersionLabel = Label(general, "Version");
            c.Language = Scenes.Child(general, "Language");
            // The email label is also a button, so tapping Email opens the email popup, while the
            // controller writes the address into its UILabel.
            c.EmailLabel = Button(general, "Email", c.ShowEmailPopup).AddComponent<UILabel>();

            var form = Scenes.Child(go, "FormTab");
            // The form tab gets the tag FormActiveTab; no other tab is tagged here.
            form.tag = "FormActiveTab";
            c.FormStep1 = Scenes.Child(form, "Step1");
            // First name, last name, city and address are tapped through OnInputPopupWithCheck,
            // while the middle name uses OnInputPopup. The checker lists below show the same
            // split, with the middle name as an unchecked field.
            c.NameInput = Field(c.FormStep1, "FirstName", "settings_first_name", c.OnInputPopupWithCheck);
            c.SurnameInput = Field(c.FormStep1, "LastName", "settings_last_name", c.OnInputPopupWithCheck);
            c.PatronymicInput = Field(c.FormStep1, "MiddleName", "settings_middle_name", c.OnInputPopup);
            // Birth date, phone and zip code taps ignore the tapped label and open their own
            // picker or popup instead of a text input.
            c.BirthDateInput = Field(c.FormStep1, "BirthDate", "settings_birth_date", label => c.OpenDatePicker());
            // The gender toggles have empty click callbacks; the two onChange handlers below keep
            // them exclusive.
            c.MaleToggle = Checkbox(c.FormStep1, "Male", () => { }).GetComponent<UIToggle>();
            c.FemaleToggle = Checkbox(c.FormStep1, "Female", () => { }).GetComponent<UIToggle>();
            // Each toggle's change sets the other to the opposite value, so turning Male on turns
            // Female off, and turning Female on turns Male off.
            EventDelegate.Add(c.MaleToggle.onChange, () => c.FemaleToggle.value = !c.MaleToggle.value);
            EventDelegate.Add(c.FemaleToggle.onChange, () => c.MaleToggle.value = !c.FemaleToggle.value);
            Button(c.FormStep1, "Next", c.GoToStep2);

            c.FormStep2 = Scenes.Child(form, "Step2");
            var countryList = Scenes.Child(c.FormStep2, "CountryList");
            // The country is a label without a UIInput: FieldLabel builds it straight under
            // CountryList. The popup list added to CountryList then writes the chosen country into
            // that label's text.
            c.CountryLabel = FieldLabel(countryList, "Country", "settings_country", label => c.ShowCountryPicker());
            c.CountryPopup = PopupList(countryList, c.CountryLabel.GetComponent<UILabel>());
            c.TownInput = Field(c.FormStep2, "City", "settings_city", c.OnInputPopupWithCheck);
            c.PhoneInput = Field(c.FormStep2, "Phone", "settings_phone", label => c.ShowPhonePopup());
            c.PostindexInput = Field(c.FormStep2, "ZipCode", "settings_zip_code", label => c.ShowZipcodePopup());
            c.AddressInput = Field(c.FormStep2, "Address", "settings_address", c.OnInputPopupWithCheck);
            Button(c.FormStep2, "Back", c.GoToStep1);
            Button(c.FormStep2, "Save", c.SaveForm);
            // Step 2 starts inactive, so the form opens on step 1, and GoToStep2 and GoToStep1
            // switch between them. While step 2 is inactive, Shown skips it and its buttons cannot
            // be tapped.
            c.FormStep2.SetActive(false);

            // These are the tappable label objects that Field attached to each input, read back
            // through the label property set there.
            c.NameLabel = c.NameInput.label.gameObject;
            c.SurnameLabel = c.SurnameInput.label.gameObject;
            c.PatronymicLabel = c.PatronymicInput.label.gameObject;
            c.BirthDateLabel = c.BirthDateInput.label.gameObject;
            c.TownLabel = c.TownInput.label.gameObject;
            c.PhoneLabel = c.PhoneInput.label.gameObject;
            c.PostindexLabel = c.PostindexInput.label.gameObject;
            c.AddressLabel = c.AddressInput.label.gameObject;
            // All eight text inputs, in the order the two steps show them; the country has no
            // input and is not among them.
            c.UnityControls = new List<UIInput> { c.NameInput, c.SurnameInput, c.PatronymicInput, c.BirthDateInput, c.TownInput, c.PhoneInput, c.PostindexInput, c.AddressInput };
            // Step 1 checks first name, last name and birth date and leaves the middle name
            // unchecked. Step 2 checks country, city, phone and address and leaves the zip code
            // unchecked. The checker is given label transforms, not inputs.
            checker.CheckedInputList1 = new List<Transform> { c.NameLabel.transform, c.SurnameLabel.transform, c.BirthDateLabel.transform };
            checker.UncheckedInputList1 = new List<Transform> { c.PatronymicLabel.transform };
            checker.CheckedInputList2 = new List<Transform> { c.CountryLabel.transform, c.TownLabel.transform, c.PhoneLabel.transform, c.AddressLabel.transform };
            checker.UncheckedInputList2 = new List<Transform> { c.PostindexLabel.transform };

            var agreement = Scenes.Child(go, "AgreementTab");
            c.AcceptLabel = Label(agreement, "AcceptText");
            c.AcceptAgreementCheckbox = Checkbox(agreement, "AcceptCheckbox", () => { }).GetComponent<UIToggle>();
            // CheckAcceptAgreement runs on every change of the agreement checkbox, whose own click
            // callback is empty. The Accept button is stored as its UIButton component.
            EventDelegate.Add(c.AcceptAgreementCheckbox.onChange, c.CheckAcceptAgreement);
            c.AcceptButton = Button(agreement, "Accept", c.AcceptAgreement).GetComponent<UIButton>();

            // The tab buttons show one tab, as the tab bar's toggle group does.
            c.ActiveTabList = new List<GameObject> { general, form, agreement };
            // Each tab gets a button named after it without Tab: GeneralTab gives General, FormTab
            // gives Form, AgreementTab gives Agreement. Its callback activates its own tab and
            // deactivates the others; until one runs, all three tabs keep the state they were
            // built with. From C# 5 on, the foreach variable is fresh in each iteration, so each
            // lambda keeps its own tab.
            foreach (var tab in c.ActiveTabList)
            {
                Button(go, tab.name.Replace("Tab", string.Empty), () => c.ActiveTabList.ForEach(t => t.SetActive(t == tab)));
            }
            // This Close button calls the controller's OnClosePopup and carries no ClosePopup
            // component, unlike the ones CloseButton makes.
            Button(go, "Close", c.OnClosePopup);
            return go;
        }

        [Prefab("Prefabs/Popup/CustomDatePickerPopup")]
        private static GameObject CustomDatePicker()
        {
            var go = new GameObject("CustomDatePickerPopup");
            var c = go.AddComponent<CustomDatePickerController>();
            // Months uses a text picker, while days and years use number pickers; Roll tells them
            // apart by these components.
            c.MonthsPicker = Scenes.Child(go, "Months").AddComponent<IPTextPicker>();
            c.DaysPicker = Scenes.Child(go, "Days").AddComponent<IPNumberPicker>();
            c.YearsPicker = Scenes.Child(go, "Years").AddComponent<IPNumberPicker>();
            // The controller's month labels are the text picker's own uiLabels list.
            c.MonthsLabelList = c.MonthsPicker.uiLabels;
            c.selectedItemsColor = new Color(1f, 0.8f, 0f, 1f);
            // Each roll recolors after every value update, whether a swipe or the roll word caused
            // it.
            EventDelegate.Add(c.MonthsPicker.onPickerValueUpdated, c.RecolorMonthsRoll);
            EventDelegate.Add(c.DaysPicker.onPickerValueUpdated, c.RecolorDaysRoll);
            EventDelegate.Add(c.YearsPicker.onPickerValueUpdated, c.RecolorYearsRoll);
            // Done calls the controller's ClosePopup.
            Button(go, "Done", c.ClosePopup);
            return go;
        }

        [Prefab("Prefabs/Popup/SupportPopup")]
        private static GameObject Support()
        {
            var go = new GameObject("SupportPopup");
            var c = go.AddComponent<SupportController>();
            c.CurrentSubject = Label(go, "CurrentSubject");
            // The Subject object is both a button calling OnSubjectPicker and a popup list that
            // writes its chosen value into the CurrentSubject label.
            c.SubjectsPopup = PopupList(Button(go, "Subject", c.OnSubjectPicker), c.CurrentSubject);
            c.NameInputTransform = Button(go, "Name", c.OnInputName).transform;
            c.MessageInputTransform = Button(go, "Message", c.OnInputMessage).transform;
            // Unlike Field, Name and Message keep the UIInput on the tapped button object itself,
            // with a Background sprite child. The controller holds only their transforms.
            foreach (var input in new[] { c.NameInputTransform, c.MessageInputTransform })
            {
                input.gameObject.AddComponent<UIInput>();
                Scenes.Child(input.gameObject, "Background").AddComponent<UISprite>();
            }
            Button(go, "Send", c.Send);
            CloseButton(go);
            return go;
        }

        [Prefab("Prefabs/Popup/EnableNotification")]
        private static GameObject EnableNotification()
        {
            var go = new GameObject("EnableNotification");
            var c = go.AddComponent<AllowNotificationController>();
            Button(go, "Allow", c.AllowNotification);
            Button(go, "OpenSettings", c.OpenApplicationSetting);
            CloseButton(go);
            return go;
        }

        [Prefab("Prefabs/Popup/QiwiPopup")]
        private static GameObject Qiwi()
        {
            var go = new GameObject("QiwiPopup");
            var c = go.AddComponent<QiwiPopupController>();
            // The controller gets the sum and phone labels; the Market and Site buttons call
            // OpenMarket and OpenUrl.
            c.sumLabel = Label(go, "Sum");
            c.phoneNumberLabel = Label(go, "Phone");
            Button(go, "Market", c.OpenMarket);
            Button(go, "Site", c.OpenUrl);
            CloseButton(go);
            return go;
        }

        [Prefab("Prefabs/Popup/FirstWelcome")]
        private static GameObject FirstWelcome()
        {
            var go = new GameObject("FirstWelcome");
            var c = go.AddComponent<FirstWelcomePopupController>();
            c.ButtonsContainer = Scenes.Child(go, "Buttons").AddComponent<UIWidget>();
            // The three buttons below are children of a widget that also carries a UIGrid, so they
            // are the grid's children.
            c.Grid = c.ButtonsContainer.gameObject.AddComponent<UIGrid>();
            Button(c.ButtonsContainer.gameObject, "Card", c.OpenCashboxCC);
            Button(c.ButtonsContainer.gameObject, "Qiwi", c.OpenCashboxQiwi);
            Button(c.ButtonsContainer.gameObject, "Mobile", c.OpenCashboxMobile);
            CloseButton(go);
            return go;
        }

        /// <summary>
        /// Two prefab paths share this builder, so both give an object named LostConnection with a
        /// Reconnect controller.
        /// </summary>
        [Prefab("Prefabs/Popup/LostConnection"), Prefab("Prefabs/Popup/LostConnectionDemo")]
        private static GameObject LostConnection()
        {
            var go = new GameObject("LostConnection");
            var c = go.AddComponent<Reconnect>();
            c.PopupContainer = Scenes.Child(go, "Container");
            // Retry sits inside Container, which the controller holds, not directly under the
            // root; Tap still finds it because Shown walks the whole tree.
            Button(c.PopupContainer, "Retry", c.TryReconnect);
            return go;
        }

        [Words]
        private static void Words(Dictionary<string, Action<string>> buttons)
        {
            // A scene without the popups' parent (the sample scene) is left without words.
            if (UnityEngine.Object.FindObjectOfType<PopupManager>() == null)
            {
                return;
            }
            // A native dialog or picker over a busy scene still takes its answer.
            var ready = Scenes.Ready;
            Scenes.Ready = () => ready() || NativeDialogs.Instance.IsOpen || NativePicker.Instance.IsOpen;
            // TryAdd leaves a word already in the dictionary untouched, so earlier words keep
            // their meaning and these only fill gaps.
            buttons.TryAdd("popup", PopupManager.Open);
            // A bare `close` closes the last opened popup.
            buttons.TryAdd("close", name =>
            {
                var root = PopupManager.Instance.transform;
                // A non-empty name is closed as given. With no name, the manager's last child is
                // taken as the latest popup, and the (Clone) that Unity appends on instantiating
                // is stripped, so SupportPopup(Clone) becomes SupportPopup. With no name and no
                // open popup, the empty name is passed on.
                PopupManager.Close(name.Length > 0 || root.childCount == 0 ? name : root.GetChild(root.childCount - 1).name.Replace("(Clone)", string.Empty));
            });
            buttons.TryAdd("tap", Tap);
            // show ignores its word and prints everything the open popups display.
            buttons.TryAdd("show", word => Show());
            buttons.TryAdd("dialog", Dialog);
            buttons.TryAdd("pick", Pick);
            buttons.TryAdd("roll", Roll);
            // The device's back key, held down for one frame; the Continue and Quit buttons of the popups.
            buttons.TryAdd("back", word => Input.Press(KeyCode.Escape));
            // Tap compares names ignoring case, so these match buttons named Continue and Quit on
            // any open popup, the latest first.
            buttons.TryAdd("continue", word => Tap("Continue"));
            buttons.TryAdd("exit", word => Tap("Quit"));
            // The phone's e-mail chooser answers the registration popup with the chosen address.
            buttons.TryAdd("email", address =>
            {
                // Only the first registration controller found gets the address; with none open,
                // the word does nothing.
                var popup = UnityEngine.Object.FindObjectOfType<RegistrationPopupController>();
                if (popup != null)
                {
                    popup.gameObject.SendMessage("onReceivedEmail", address);
                }
            });
        }

        // The shown objects of the open popups, the last opened first.
        private static IEnumerable<GameObject> Shown()
        {
            // With no popup manager nothing is shown, and callers get an empty sequence.
            var root = PopupManager.Instance;
            if (root == null)
            {
                return Enumerable.Empty<GameObject>();
            }
            // Children are visited from last to first, so the most recently opened popup comes
            // first and wins name clashes in Tap and Roll. The query is lazy and runs again on
            // each enumeration. activeInHierarchy drops an object whose own flag or any ancestor's
            // flag is off, so a hidden tab or step hides its whole subtree.
            return Enumerable.Range(0, root.transform.childCount).Reverse()
                .SelectMany(i => Tree(root.transform.GetChild(i)))
                .Where(go => go.activeInHierarchy);
        }

        private static IEnumerable<GameObject> Tree(Transform t)
        {
            // A parent is yielded before its children, depth first, so within one popup the order
            // is the hierarchy's order.
            yield return t.gameObject;
            for (var i = 0; i < t.childCount; i++)
            {
                foreach (var go in Tree(t.GetChild(i)))
                {
                    yield return go;
                }
            }
        }

        // A tap on a shown button, checkbox or field of the popups.
        public static void Tap(string name)
        {
            // The first match in Shown's order wins, and only objects with a UIButton count, with
            // the name compared ignoring case. Field labels count because FieldLabel makes them
            // buttons, so tap firstname hits the FirstName label, but their Input parents do not
            // count.
            var target = Shown().FirstOrDefault(go => go.GetComponent<UIButton>() != null && string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase));
            if (target == null)
            {
                // A miss lists every tappable name now shown, running the Shown query a second
                // time.
                Debug.Log("[Host] Nothing to tap named [" + name + "]; the popups show: " + string.Join(", ", Shown().Where(go => go.GetComponent<UIButton>() != null).Select(go => go.name)));
                return;
            }
            // The OnClick message goes to every component on the object that has the method;
            // DontRequireReceiver keeps Unity from logging an error when none has it.
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        // What the open popups show: their texts, inputs and checkboxes.
        public static void Show()
        {
            foreach (var go in Shown())
            {
                var input = go.GetComponent<UIInput>();
                var label = go.GetComponent<UILabel>();
                var toggle = go.GetComponent<UIToggle>();
                // A label is printed only when it has text and its parent holds no UIInput, so a
                // field's label is skipped and its input is printed instead, and each field shows
                // once. Inputs and toggles are printed even when empty or off.
                if (input != null || toggle != null || (label != null && label.text.Length > 0 && go.transform.parent.GetComponent<UIInput>() == null))
                {
                    // An object with an input shows the input's value; otherwise one with a toggle
                    // shows on or off; otherwise the label's text.
                    Debug.Log(string.Format("[Popup] {0}: {1}", go.name, input != null ? input.value : toggle != null ? (toggle.value ? "on" : "off") : label.text));
                }
            }
        }

        // `dialog <button number or label> [text]`: a person's answer to the open native dialog.
        public static void Dialog(string words)
        {
            var dialog = NativeDialogs.Instance;
            if (!dialog.IsOpen)
            {
                Debug.Log("[Host] No dialog is open.");
                return;
            }
            // The split gives at most two parts: dialog 2 call me later gives 2 and call me later,
            // keeping the spaces in the text.
            var parts = words.Split(new[] { ' ' }, 2);
            int number;
            // A number from 1 to the button count picks that button, counting from 1, so with
            // buttons OK and Cancel, 2 means Cancel. Any other first word, including 0 or 3 here,
            // is passed on as the button label itself.
            var button = int.TryParse(parts[0], out number) && number >= 1 && number <= dialog.Buttons.Length ? dialog.Buttons[number - 1] : parts[0];
            // Without a second part, the text is the empty string.
            dialog.Press(button, parts.Length > 1 ? parts[1] : string.Empty);
        }

        // `pick <item number | add | cancel | dd.MM.yyyy>`: a person's choice in the open native picker.
        public static void Pick(string words)
        {
            var picker = NativePicker.Instance;
            DateTime date;
            int number;
            // The checks run in this order, so cancel and add match before a date or a number is
            // tried. Words are compared exactly, case included.
            if (!picker.IsOpen)
            {
                Debug.Log("[Host] No picker is open.");
            }
            else if (words == "cancel")
            {
                picker.Cancel();
            }
            else if (words == "add")
            {
                // add is passed to the picker as item -1.
                picker.Pick(-1);
            }
            else if (DateTime.TryParseExact(words, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                picker.PickDate(date);
            }
            else if (int.TryParse(words, out number) && picker.Items != null && number >= 1 && number <= picker.Items.Length)
            {
                picker.Pick(number - 1);
            }
            else
            {
                Debug.Log("[Host] pick takes an item number, add, cancel or a date dd.MM.yyyy.");
            }
        }

        // `roll <Months|Days|Years> <value>`: a swipe of a roll of the date picker popup to a value.
        public static void Roll(string words)
        {
            var parts = words.Split(new[] { ' ' }, 2);
            // The roll name must match exactly, case included, and the object must carry an
            // IPPickerBase; as in Tap, the newest popup's roll wins.
            var roll = Shown().FirstOrDefault(go => go.name == parts[0] && go.GetComponent<IPPickerBase>() != null);
            int value;
            if (roll == null || parts.Length < 2)
            {
                Debug.Log("[Host] roll takes a shown roll's name and a value.");
            }
            else if (roll.GetComponent<IPTextPicker>() != null)
            {
                // A text roll takes the value as written, spaces included, since the split keeps
                // the rest of the words together.
                roll.GetComponent<IPTextPicker>().Pick(parts[1]);
            }
            else if (int.TryParse(parts[1], out value))
            {
                // A number roll takes only a whole number; any other value leaves it unchanged and
                // logs nothing.
                roll.GetComponent<IPNumberPicker>().Pick(value);
            }
        }
    }
}
