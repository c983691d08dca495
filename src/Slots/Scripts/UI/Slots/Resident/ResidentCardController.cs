/*
 * Adds a second top-right corner sprite for card values above 10 other than the ace, chosen by
 * suit and value.
 */
using UnityEngine;
using UnitySlot;

namespace Slots.Scripts.UI.Slots.Resident
{
    /// <summary>
    /// 绑定9042-cardvalue
    /// </summary>
    public class ResidentCardController : CardController
    {
        public SpriteRenderer CardTopRight2Part;

        public Sprite[] TopRight2CornerSprites;

        protected override void mapValues()
        {
            base.mapValues();

            if ((int) card.Value > 10 && card.Value != CardValue.Ace)
            {
                // Each suit has three sprites, so suit 1 with value 12 picks index 5; every other
                // card uses index 0.
                int index = 3 * (int)card.Suit + ((int)card.Value - 10);
                CardTopRight2Part.sprite = TopRight2CornerSprites[index];
            } 
            else
            {
                CardTopRight2Part.sprite = TopRight2CornerSprites[0];
            }
        }
    }
}
