/*
 * Moves a sprite in front of or behind other sprites by setting its sorting order to 66 or -66.
 */
using UnityEngine;

public class OrderController : MonoBehaviour {

	[SerializeField]
	SpriteRenderer spriteRenderer;


	void SetUp()
	{
		spriteRenderer.sortingOrder = 66;
	}

	void SetDown()
	{
		spriteRenderer.sortingOrder = -66;
	}
}
