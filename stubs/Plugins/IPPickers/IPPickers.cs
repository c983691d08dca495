// Stand-in for the infinite-picker plugin's rolls (IPNumberPicker, IPTextPicker): a looping roll of
// five labels whose centre label is the selection. Nothing scrolls here; Pick (not of the plugin) is a
// person's swipe to a value: the roll recentres on it and onPickerValueUpdated runs, as the plugin's
// event does.
using System.Collections.Generic;
using UnityEngine;

public abstract class IPPickerBase : MonoBehaviour
{
    private const int VisibleLabels = 5;

    private List<UILabel> labels;

    public List<EventDelegate> onPickerValueUpdated = new List<EventDelegate>();

    public List<UILabel> uiLabels
    {
        get
        {
            if (labels == null)
            {
                labels = new List<UILabel>();
                for (var i = 0; i < VisibleLabels; i++)
                {
                    var label = new GameObject("Label " + i);
                    label.transform.SetParent(transform);
                    labels.Add(label.AddComponent<UILabel>());
                }
            }
            return labels;
        }
    }

    public UIWidget GetCenterWidget()
    {
        return uiLabels[VisibleLabels / 2];
    }

    protected abstract int Count { get; }

    protected abstract int Index { get; }

    protected abstract string TextAt(int index);

    /// <summary>Shows the selection in the centre label and its neighbours around it, looping.</summary>
    protected void Redraw()
    {
        for (var i = 0; i < VisibleLabels; i++)
        {
            uiLabels[i].text = Count == 0 ? string.Empty : TextAt(((Index + i - VisibleLabels / 2) % Count + Count) % Count);
        }
        Debug.Log(string.Format("[Roll] {0}: {1}", name, uiLabels[VisibleLabels / 2].text));
    }

    protected void Picked()
    {
        EventDelegate.Execute(onPickerValueUpdated);
    }
}

/// <summary>A roll of the whole numbers from min up to max - 1.</summary>
public class IPNumberPicker : IPPickerBase
{
    public int min;
    public int max;

    public int CurrentValue { get; private set; }

    /// <summary>Selects the value, brought into the roll's range.</summary>
    public void ResetPickerAtValue(int value)
    {
        CurrentValue = Mathf.Clamp(value, min, max - 1);
        Redraw();
    }

    /// <summary>Rebuilds the roll for the current range, keeping the selection where it still fits.</summary>
    public void ResetPicker()
    {
        ResetPickerAtValue(CurrentValue);
    }

    public void Pick(int value)
    {
        ResetPickerAtValue(value);
        Picked();
    }

    protected override int Count
    {
        get { return max - min; }
    }

    protected override int Index
    {
        get { return CurrentValue - min; }
    }

    protected override string TextAt(int index)
    {
        return (min + index).ToString();
    }
}

/// <summary>A roll of the texts in labelsText.</summary>
public class IPTextPicker : IPPickerBase
{
    public List<string> labelsText = new List<string>();

    public int SelectedIndex { get; private set; }

    public string CurrentLabelText
    {
        get { return labelsText[SelectedIndex]; }
    }

    /// <summary>Selects the text; one that is not in the roll selects the first.</summary>
    public void ResetPickerAtText(string text)
    {
        SelectedIndex = System.Math.Max(0, labelsText.IndexOf(text));
        Redraw();
    }

    public void Pick(string text)
    {
        ResetPickerAtText(text);
        Picked();
    }

    protected override int Count
    {
        get { return labelsText.Count; }
    }

    protected override int Index
    {
        get { return SelectedIndex; }
    }

    protected override string TextAt(int index)
    {
        return labelsText[index];
    }
}
