// Stand-in for NGUI's UIPopupList: a drop-down of items. Setting value to a different item runs
// onChange (with current set to this list).
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mSelection;

    public string value
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value)
            {
                return;
            }
            mSelection = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }
}
