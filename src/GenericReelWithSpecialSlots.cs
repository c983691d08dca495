/*
 * Holds display state for a reel. Each ReelSlotInfo wraps one slot's GameObject, sprite renderer
 * and animation player. ReelInfo groups a reel's slots together with its spin progress fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class ReelSlotInfo {
	public ReelSlotInfo(GameObject gameObject, SpriteRenderer sr, SlotAnimationPlayer ap)
	{
		GameObject = gameObject;
		Transform = gameObject.transform;
		spriteRenderer = sr;
		animationPlayer = ap;
	}
	public GameObject GameObject { get; private set; }
	public Transform Transform { get; private set; }
	private SpriteRenderer spriteRenderer;
	private SlotAnimationPlayer animationPlayer;
	public int iconIndex { get; private set; }

	/// <summary>
	/// The index must lie within icons. The same sprite goes to the renderer and becomes the
	/// animation player's default placeholder, so both show the same icon.
	/// </summary>
	public void SetIcon(Sprite[] icons, int index)
	{
		iconIndex = index;
		spriteRenderer.sprite = icons[index];
		animationPlayer.DefaultPlaceHolder = icons[index];
	}
}

internal class ReelInfo {
	public List<ReelSlotInfo> slot = new List<ReelSlotInfo>();
	public GameObject reel;
	public bool spinning = true;
	public int currentStep = 1;
	public Vector2 slotSize;
	public float targetPosition;
	public int endStep;
}
