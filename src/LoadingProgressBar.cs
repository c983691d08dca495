/*
 * Shows a loading fraction on a progress bar and as a percent label; setting SceneLoadProgress
 * updates both, and Start seeds it from StartProgressPosition.
 */
using UnityEngine;

public class LoadingProgressBar : MonoBehaviour
{
	public UIProgressBar ProgressBar;
	public UILabel ProgressLabel;
  
    public float StartProgressPosition = 0.0f;

	#region Public properties

	public float SceneLoadProgress
	{
		get
		{
			return _sceneLoadProgress;
		}
		set
		{
            _sceneLoadProgress = value;
            ProgressBar.value = _sceneLoadProgress;
			ProgressLabel.text = FormatPercent(_sceneLoadProgress);
		}
	}

	#endregion
	
	#region Private properties

	private float _sceneLoadProgress;

	#endregion

	#region Monobehaviour functions

	void Start()
	{
		SceneLoadProgress = StartProgressPosition;
	}
    
    #endregion

    #region Private functions

    /// <summary>
    /// Values above 1 clamp to 100% and lower ones are not clamped, so 0.456 gives "46%" and 1.3
    /// gives "100%".
    /// </summary>
    private string FormatPercent(float percent) {
		if(percent >= 1.0f)
			percent = 1.0f;

		return string.Format("{0}%", Mathf.RoundToInt(percent * 100.0f));
    }

	#endregion
}
