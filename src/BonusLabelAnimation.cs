/*
 * Plays a one-shot floating bonus label. After an optional delay it rises 10 units while fading
 * in, then plays the attached sprite animation once. It then rises to 100 units while fading out,
 * calls the caller's completion action and destroys its own game object. Set position, sum and
 * delay before StartAnimation, which resets position, alpha and tweens first.
 */
using System;
using System.Collections;
using UnityEngine;

public class BonusLabelAnimation : MonoBehaviour
{
	public UILabel sumLabel;

	private Vector2 startPosition;

	private float delay;

	private UI2DSpriteAnimation spriteAnimation;

	private Action animationCompleteAction;

	/// <summary>
	/// Tween duration in seconds; the final rise uses speed / 1.5, about 0.27 s.
	/// </summary>
	private float speed = 0.4f;

	private void Awake()
	{
		spriteAnimation = base.gameObject.GetComponent<UI2DSpriteAnimation>();
		// Awake runs before SetStartPosition can be called, so the object first sits at (0, 0)
		// with alpha 0 and the sprite animation off.
		SetStartValue();
	}

	public void SetStartPosition(Vector3 startPosition)
	{
		this.startPosition = startPosition;
	}

	public void SetBonusSum(long sum)
	{
		// A zero sum leaves the label's current text as it is.
		if (sumLabel != null && sum != 0L)
		{
			sumLabel.text = StringUtil.FormatMoney(sum, false);
		}
	}

	public void SetDelay(float delay)
	{
		// Zero is ignored, so the previous delay (initially 0) stays in force.
		if (delay != 0f)
		{
			this.delay = delay;
		}
	}

	public void StartAnimation(Action animationCompleteAction)
	{
		SetStartValue();
		LogUtil.D("StartAnimation");
		StartCoroutine(WaitAndInvokeAction.Instance.WaitAndInvoke(delegate
		{
			TweenPosition.Begin(base.gameObject, speed, new Vector3(startPosition.x, startPosition.y + 10f));
			TweenAlpha tweenAlpha2 = TweenAlpha.Begin(base.gameObject, speed, 1f, 0f);
			tweenAlpha2.AddOnFinished(ShowStars);
			// The action is stored only when the delayed block runs; AnimationComplete reads it at
			// the very end.
			this.animationCompleteAction = animationCompleteAction;
		}, delay));
	}

	public void ShowStars()
	{
		LogUtil.D("ShowStars");
		spriteAnimation.enabled = true;
		spriteAnimation.loop = false;
		spriteAnimation.ResetToBeginning();
		spriteAnimation.Play();
		StartCoroutine(WaitStarAnimation());
	}

	private IEnumerator WaitStarAnimation()
	{
		// Polls every 0.8 s, so the last step can start up to 0.8 s after the sprite animation
		// stops.
		while (spriteAnimation.isPlaying)
		{
			yield return new WaitForSeconds(0.8f);
		}
		LastStepAnimation();
	}

	private void LastStepAnimation()
	{
		LogUtil.D("LastStepAnimation");
		spriteAnimation.ResetToBeginning();
		DestroyTweens();
		TweenPosition.Begin(base.gameObject, speed / 1.5f, new Vector3(startPosition.x, startPosition.y + 100f));
		TweenAlpha tweenAlpha = TweenAlpha.Begin(base.gameObject, speed, 0f, 0f);
		tweenAlpha.AddOnFinished(AnimationComplete);
	}

	private void AnimationComplete()
	{
		LogUtil.D("AnimationComplete");
		if (animationCompleteAction != null)
		{
			animationCompleteAction();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void SetStartValue()
	{
		// startPosition is a Vector2, so z is set to 0 here.
		base.gameObject.transform.localPosition = startPosition;
		base.gameObject.GetComponent<UIWidget>().alpha = 0f;
		spriteAnimation.enabled = false;
		DestroyTweens();
	}

	private void DestroyTweens()
	{
		// DestroyImmediate removes the old tweens at once, so the next Begin call adds fresh
		// components with no earlier finish callbacks.
		UnityEngine.Object.DestroyImmediate(base.gameObject.GetComponent<TweenPosition>());
		UnityEngine.Object.DestroyImmediate(base.gameObject.GetComponent<TweenAlpha>());
	}
}
