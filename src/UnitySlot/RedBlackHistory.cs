/*
 * Shows the last four results in a row of sprite renderers. Slots are filled directly at start.
 * After that, Add slides the row by deltaPosition over one second, then snaps it back, drops the
 * oldest sprite and shifts the rest down, so the new sprite lands in the last slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitySlot
{
    public class RedBlackHistory : RedBlackHistoryBase
   {
       private const int MaxHistoryLength = 4;
       private Vector3 defaulPosition;
       [SerializeField]
       private Vector3 deltaPosition;

       [SerializeField]
       private List<SpriteRenderer> history = new List<SpriteRenderer>();
       private List<Sprite> sprites = new List<Sprite>();
       private Sprite pendingSprite;
       private TweenPosition tweenPosition;

       public override int GetHeight()
       {
           return MaxHistoryLength;
       }

       void Awake()
       {
           defaulPosition = transform.localPosition;
       }

        public override void AddImmediately (Sprite sprite)
        {
            // Uses the current count as the slot index, so calls must not outnumber the renderers
            // in the list.
            history [sprites.Count].sprite = sprite;
            sprites.Add (sprite);
        }

       public override void Add(Sprite sprite)
       {
           pendingSprite = sprite;
           tweenPosition = TweenPosition.Begin(gameObject, 1f, defaulPosition + deltaPosition);
           Invoke("TweenFishihedHandler", 1f);
       }

       private void TweenFishihedHandler()
       {
           tweenPosition.enabled = false;
           transform.localPosition = defaulPosition;

           sprites.RemoveAt(0);
           sprites.Add(pendingSprite);

           for (int i = 0; i < sprites.Count; ++i)
           {
               history[i].sprite = sprites[i];
           }
       }
   } 
}
