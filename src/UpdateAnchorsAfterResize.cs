/*
 * Caches the screen size. On any frame where width or height differs, it re-caches the size and
 * sends UpdateAnchors to this object and its children.
 */
using UnityEngine;

public class UpdateAnchorsAfterResize : MonoBehaviour 
{
	int ScreenWidth;
	int ScreenHeight;
	
	void Start () 
	{
		SetScreenSize();
	}

	// Update is called once per frame
	void Update () {

		if(ScreenWidth != Screen.width || ScreenHeight != Screen.height)
		{
			SetScreenSize();			
			gameObject.BroadcastMessage("UpdateAnchors");
		}
	}

	void SetScreenSize()
	{
		ScreenWidth = Screen.width;
		ScreenHeight = Screen.height;
	}
}
