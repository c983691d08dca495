/*
 * Shows a float value against MaxValue on a UIProgressBar and writes a matching caption to a label
 * each physics step. Start caches the bar and Reset zeroes both value and bar. FixedUpdate formats
 * the caption by _progressType and sets the fill to CurrentValue/MaxValue.
 */
using System;
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	private UIProgressBar _progressBar;
	
	public GameObject label;
	public enum ProgressBarForegroundType
	{
		None,
		Percentage,
		AbsoluteValue,
		AbsoluteValueMaxValue
	}

	public float	_progressBarValue;
	public float CurrentValue {
		get { return _progressBarValue; }
		set { _progressBarValue = value; }
	}

	public ProgressBarForegroundType _progressType = ProgressBarForegroundType.Percentage;	
	public float MaxValue = 100;				// Maximum value for the progress bar. This is generally set by the game

	public void Reset()
	{
		_progressBarValue = 0;
		
		// The null check lets Reset run before Start has cached the bar.
		if (_progressBar != null){
			_progressBar.value = 0;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		_progressBar = gameObject.GetComponent<UIProgressBar>();
        _progressBar.value = 0;
	}

    private float guardNumber(float number, float min, float max)
    {
        return Math.Max(min, Math.Min(max, number));
    }

	void FixedUpdate ()
	{
	    string description;

	    switch (_progressType)
		{
			case ProgressBarForegroundType.Percentage:
				// The ratio is clamped to 0..1 and truncated, so 45 of 60 gives 0.75 and "75%",
				// and 70 of 60 gives "100%".
				description = ((int) (guardNumber(CurrentValue/MaxValue, 0f, 1f)*100)) + "%";
				break;
			case ProgressBarForegroundType.AbsoluteValue:
				description = ((int) (guardNumber(CurrentValue, 0f, MaxValue))).ToString();
				break;
			case ProgressBarForegroundType.AbsoluteValueMaxValue:
				description = string.Format("{0} / {1}", (int)guardNumber(CurrentValue, 0f, MaxValue), 
                    (int)MaxValue);
				break;
			default:
				description = string.Empty;
				break;
		}

        // Unlike the caption, the fill ratio is not clamped.
        _progressBar.value = CurrentValue/MaxValue;
	    label.GetComponent<UILabel>().text = description;
	}
}
