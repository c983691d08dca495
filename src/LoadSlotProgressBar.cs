/*
 * Shows slot loading progress as a bar and a percentage label; callers pass a 0 to 1 fraction to
 * SetSlotMenuLoadProgress, which stores it and redraws.
 */
using UnityEngine;

public class LoadSlotProgressBar : MonoBehaviour {
	#region  Public props
		public UIProgressBar ProgressBar;
		public UILabel ProgressLabel;
		#endregion
	
		#region  Private props
		private float slotMenuLoadProgress;
		#endregion

		private void Awake() {
			slotMenuLoadProgress = 0;
			SetProgress();
		}
	
		private string FormatPercent(float percent) {
			// Rounds to a whole percent, e.g. 0.456 becomes "46%".
			return string.Format("{0}%", Mathf.RoundToInt(percent * 100));
		}

		private void SetProgress() {
			var progress = slotMenuLoadProgress;

			// Unassigned references are filled from the children named "Progress Bar" and "Label".
			if (!ProgressBar)
				ProgressBar = gameObject.transform.Find("Progress Bar").gameObject.GetComponent<UIProgressBar>();

			if (!ProgressLabel)
				ProgressLabel = gameObject.transform.Find("Label").gameObject.GetComponent<UILabel>();

			if ((bool)ProgressBar && (bool)ProgressLabel) {
				ProgressBar.value = progress;
				ProgressLabel.text = FormatPercent(progress);
			}
		}

		public void SetSlotMenuLoadProgress(float percent) {
			slotMenuLoadProgress = percent;
			SetProgress();
		}
}
