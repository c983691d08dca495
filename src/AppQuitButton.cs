/*
 * On a UI click, calls NotificationCenter.SuppressWPPopup with false and then quits the
 * application.
 */
using UnityEngine;

public class AppQuitButton : MonoBehaviour
{
	private void OnClick()
	{
		NotificationCenter.Instance.SuppressWPPopup(false);
		Application.Quit();
	}
}
