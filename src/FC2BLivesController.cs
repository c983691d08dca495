/*
 * Shows a lives count of 1 to 3 on every label and plays each animator's DecLife state.
 */
using UnityEngine;

public class FC2BLivesController : MonoBehaviour
{
	[SerializeField]
	private Animator[] animators;
	[SerializeField]
	private Sprite[] nums;
	[SerializeField]
	private SpriteRenderer[] labels;

	private int _lives;

	public int lives
	{ 
		get { return _lives; }
		set
		{
			// Values outside 1 to 3 are ignored, which keeps nums[_lives - 1] in range.
			if (value > 3 || value < 1) return;
			_lives = value;

			foreach (var l in labels)
			{
				l.sprite = nums[_lives - 1];
			}
		}
	}

	public void PlayDecLifeAnimation()
	{
		foreach (var a in animators)
		{
			a.Play("DecLife");
		}
	}
}
