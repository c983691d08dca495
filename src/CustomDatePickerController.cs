/*
 * Drives a three-wheel month, day and year birth-date picker and broadcasts the chosen date on
 * close. Awake fills the month wheel and sets the day and year ranges. Start puts the wheels on
 * the stored birth date or a default. The Recolor methods highlight the centre item and rebuild
 * the day range for the chosen month and year. ClosePopup turns the wheels into a DateTime, sends
 * it as the dateRefreshed event and closes the popup.
 */
using System;
using System.Collections.Generic;
using Core.Server;
using UnityEngine;

public class CustomDatePickerController : MonoBehaviour {
    public IPTextPicker MonthsPicker;
    public IPNumberPicker DaysPicker;
    public IPNumberPicker YearsPicker;
    public List<UILabel> MonthsLabelList;
    public Color selectedItemsColor;

    private DateTime newDate;
    private DateTime currentDate;
    private int year;
    private int month;
    private int day;
    private void Awake () {
        currentDate = DateTime.Now;
        year = currentDate.Year;
        month = currentDate.Month;
        day = currentDate.Day;
        MonthsPicker.labelsText.Clear();

        DaysPicker.min = 1;
        DaysPicker.max = 32;
        // Years run from seventy years before the current year up to seventeen years before it.
        YearsPicker.min = year - 70;
        YearsPicker.max = year - 17;

        foreach (var variable in Constants.MonthsArray) {
            MonthsPicker.labelsText.Add(variable);
        }
        
        // Only the first five labels get text, taken from the first five MonthsArray entries by
        // zero-based index.
        for (var index = 0; index < 5; index++)
            MonthsLabelList[index].text = GetMonthName(index);
        
    }

    private void Start() {
        if (SessionData.Instance.BirthDate != null)
        {
            var birthDate = (DateTime)SessionData.Instance.BirthDate;
             
            // MonthsArray is zero-based, so month 1 maps to index 0.
            MonthsPicker.ResetPickerAtText(GetMonthName(birthDate.Month-1));
            
            DaysPicker.ResetPickerAtValue(birthDate.Day);

            YearsPicker.ResetPickerAtValue(birthDate.Year);
        }
        else
        {
            MonthsPicker.ResetPickerAtText(GetMonthName(month-1));

            DaysPicker.ResetPickerAtValue(day);

            // With no stored birth date, the day and month come from today and the year defaults
            // to eighteen years back.
            YearsPicker.ResetPickerAtValue(year - 18);
        }
    }

    public void RebuildDayPicker() {
        var year = YearsPicker.CurrentValue;
        var isLeapYear = DateTime.IsLeapYear(year);
        DaysPicker.min = 1;
        
        // The max is set one above the month's day count, as the 32 for 31-day months shows.
        // February gives 29, or 30 when the year wheel holds a leap year, and April, June,
        // September and November give 31.
        switch (MonthsPicker.SelectedIndex + 1) {
            case 2: {
                if (isLeapYear) {
                    DaysPicker.max = 30;
                }
                else {
                    DaysPicker.max = 29;
                }
                break;
            }
            case 4:
            case 6:
            case 9:
            case 11: {
                DaysPicker.max = 31;
                break;
            }
            default: {
                DaysPicker.max = 32;
                break;
            }
        }

        DaysPicker.ResetPicker();
        RecolorDaysRoll();
    }

    public void RecolorDaysRoll() {
        foreach (var label in DaysPicker.uiLabels)
        {
            label.color = Color.black;
        }
        var centerLabel = (DaysPicker.GetCenterWidget()) as UILabel;
        centerLabel.color = selectedItemsColor;
    }

    public void RecolorMonthsRoll() {
        foreach (var label in MonthsPicker.uiLabels)
        {
            label.color = Color.black;
        }

        var centerLabel = (MonthsPicker.GetCenterWidget()) as UILabel;
        centerLabel.color = selectedItemsColor;
        // Month and year both change February's length, so the day range is rebuilt after either
        // wheel moves.
        RebuildDayPicker();
    }
    public void RecolorYearsRoll()
    {
        foreach (var label in YearsPicker.uiLabels)
        {
            label.color = Color.black;
        }

        var centerLabel = (YearsPicker.GetCenterWidget()) as UILabel;
        centerLabel.color = selectedItemsColor;
        RebuildDayPicker();
    }
    private string GetMonthName(int monthNumber) {
        return Constants.MonthsArray[monthNumber];
    }

    public void ClosePopup() {
        var day = DaysPicker.CurrentValue;
        var year = YearsPicker.CurrentValue;
        // A label not found in MonthsArray gives IndexOf -1 and month 0, which the DateTime
        // constructor rejects with ArgumentOutOfRangeException.
        var month = (Array.IndexOf(Constants.MonthsArray, MonthsPicker.CurrentLabelText)) + 1;

        newDate = new DateTime(year, month, day);
        EventMessenger.Instance.Broadcast<DateTime>("dateRefreshed", newDate);
        PopupManager.Close("CustomDatePickerPopup");
    }
}
