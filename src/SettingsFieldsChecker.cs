/*
 * Checks one step of the settings form. It first resets the optional fields to the normal style.
 * It then marks each required field whose UILabel text is empty or whitespace with the bad style
 * and a warning icon, and adds its localized error to one combined message. Each field Transform
 * must have WarningIcon, Background and HiddenInputLabel children.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SettingsFieldsChecker : MonoBehaviour{
	public List<Transform> CheckedInputList1;
	public List<Transform> UncheckedInputList1;
	public List<Transform> CheckedInputList2;
	public List<Transform> UncheckedInputList2;
	private StringBuilder stringBuilder = new StringBuilder();

	public bool CheckStep1(out string errorMessage){
		return CheckStep(CheckedInputList1, UncheckedInputList1, out errorMessage);
	}

	public bool CheckStep2(out string errorMessage){
		return CheckStep(CheckedInputList2, UncheckedInputList2, out errorMessage);
	}

	private bool CheckStep(List<Transform> checkedInputList, List<Transform> unheckedInputList, out string errorMessage){
		bool fieldValid = true;
		// The builder is shared between calls, so it is cleared first to keep one call's messages
		// out of the next.
		stringBuilder.Length = 0;
		foreach (var uncheckedInput in unheckedInputList){
			UISprite warningIco = uncheckedInput.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
			warningIco.enabled = false;
			UISprite background = uncheckedInput.FindChild("Background").gameObject.GetComponent<UISprite>();
			background.spriteName = "textfields_anketa_normal";
		}
		foreach (var checkedInput in checkedInputList){
			UISprite warningIco = checkedInput.FindChild("WarningIcon").gameObject.GetComponent<UISprite>();
			UISprite background = checkedInput.FindChild("Background").gameObject.GetComponent<UISprite>();
			string labelKey = checkedInput.FindChild("HiddenInputLabel").gameObject.GetComponent<UILocalize>().key;
			string labelName = Localization.Get(labelKey);
			
			UILabel inputUILabel = checkedInput.GetComponent<UILabel>();
			// Messages are joined with no separator, and the step passes only when no required
			// field is empty. For example, two empty fields return false along with both messages.
			if (string.IsNullOrEmpty(inputUILabel.text.Trim())){
				warningIco.enabled = true;
				warningIco.spriteName = "edit_check_1";
				background.spriteName = "textfields_anketa_bad";
				stringBuilder.Append(string.Format(Constants.FieldError, labelName));
				fieldValid = false;
			} else {
				warningIco.enabled = false;
				background.spriteName = "textfields_anketa_normal";
			}
		}
		errorMessage = stringBuilder.ToString();
		return fieldValid;
	}
}
