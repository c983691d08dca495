/*
 * Overlay for one reel cell, driven by ReelsDecor. ShowFrame activates the object and sets its
 * frame sprite. HideFrame only swaps the sprite. Hide clears the sprite and deactivates the
 * object.
 */
using UnityEngine;
using UnitySlot;

namespace BigRobbery
{
	public class WinningIcon : MonoBehaviour
	{
		[SerializeField]
		public SpriteRenderer frameRenderer;

		[SerializeField]
		SlotAnimationPlayer iconAnimationPlayer;

		[SerializeField]
		SpriteRenderer icon;

		/// <summary>
		/// Replaces the serialized animation player and takes the icon renderer from that player's
		/// own object.
		/// </summary>
		public void Set(SlotAnimationPlayer iconA)
		{
			iconAnimationPlayer = iconA;
			icon = iconA.GetComponent<SpriteRenderer>();
		}

		public void PlayWinClip(int symbol)
		{
			gameObject.SetActive(true);
		}

		public void Show()
		{
			LogUtil.D(string.Format("[WinningIcon] iconAnimationPlayer [{0}], icon [{1}]", iconAnimationPlayer, icon));
		}

		public void ShowFrame(Sprite frame)
		{
			gameObject.SetActive(true);
			frameRenderer.sprite = frame;
		}

		public void HideFrame(Sprite sprite)
		{
			frameRenderer.sprite = sprite;
		}


		/// <summary>
		/// The sprite is cleared before deactivating, so a shadow check against
		/// frameRenderer.sprite fails until ShowFrame runs again.
		/// </summary>
		public void Hide()
		{
			HideFrame(null);
			gameObject.SetActive(false);
		}
	}
}
