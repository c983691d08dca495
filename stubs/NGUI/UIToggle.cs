// Stand-in for NGUI's UIToggle: a checkbox. Setting value after Start runs onChange when the state
// changes; before Start it only sets startsActive, which Start then applies (running onChange).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool isActive;
    private bool isStarted;

    public bool value
    {
        get { return isStarted ? isActive : startsActive; }
        set
        {
            if (!isStarted)
            {
                startsActive = value;
            }
            else if (value != isActive)
            {
                Set(value);
            }
        }
    }

    private void Start()
    {
        isStarted = true;
        Set(startsActive);
    }

    /// <summary>A click flips the state, as a tap on the checkbox does.</summary>
    private void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    private void Set(bool state)
    {
        isActive = state;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }
}
