/*
 * Blinks the object forever: Hide fades alpha to 0 over BlinkSpeed seconds and then calls Show,
 * which fades back to 1 and then calls Hide again.
 */
using UnityEngine;

public class BlinkAlpha : MonoBehaviour
{
	public float BlinkSpeed;

	private TweenAlpha tweenObject;

	private void Start()
	{
		Hide();
	}

	private void Show()
	{
		tweenObject = TweenAlpha.Begin(base.gameObject, BlinkSpeed, 1f, 0f);
		tweenObject.AddOnFinished(Hide);
	}

	private void Hide()
	{
		tweenObject = TweenAlpha.Begin(base.gameObject, BlinkSpeed, 0f, 0f);
		tweenObject.AddOnFinished(Show);
	}
}
