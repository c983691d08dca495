/*
 * Builds a tree from random part sprites; Move steps it down three positions one second apart,
 * then snaps it back up and shifts the sprite sequence by one part.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnSlot = UnitySlot;

namespace SweetLife
{
	public class DoubleTreeAnimator : MonoBehaviour {

		[SerializeField]
		private SpriteRenderer[] treePartRenderers;
		[SerializeField]
		private Sprite[] treePartSprites;
		private List<Sprite> activeSprites = new List<Sprite>();

		void Start()
		{
			for (int i = 0; i < treePartRenderers.Length; i++) {
				// The integer Random.Range excludes its upper bound, so any sprite index is valid.
				var sprite = treePartSprites[Random.Range(0, treePartSprites.Length)];
				treePartRenderers[i].sprite = sprite;
				activeSprites.Add(sprite);
			}
		}	
	
		public void Move()
		{
            StartCoroutine(cMove());
		}

	    private IEnumerator cMove()
	    {
			transform.localPosition = new Vector3 (0, 0.06f, 0f);
	        yield return new WaitForSeconds(1f);
            transform.localPosition = new Vector3(0, -0.58f, 0f);
            yield return new WaitForSeconds(1f);
            transform.localPosition = new Vector3(0, -1.22f, 0f);
            yield return new WaitForSeconds(1f);
            transform.localPosition = new Vector3(0, 0.7f, 0);
		    ChangeSprites();
	    }

		private void ChangeSprites()
		{
			// Drops the first part and appends a new random one, so [A,B,C] becomes [B,C,D]; the
			// list keeps the renderer count.
			activeSprites.RemoveAt (0);
			activeSprites.Add (treePartSprites[Random.Range(0, treePartSprites.Length)]);

			for (int i = 0; i < treePartRenderers.Length; i++)
				treePartRenderers [i].sprite = activeSprites [i];
		}
	}
}
