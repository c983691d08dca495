/*
 * Builds a card's look from three sprite layers: the top (CardParts[0]) and bottom (CardParts[2])
 * come from the suit index, and the center (CardParts[1]) comes from the array for that suit,
 * indexed by the card value. A suit other than the four checked leaves the center sprite
 * unchanged.
 */
using UnityEngine;
using UnitySlot;

public class HaunterCardController : CardController
{
    // Haunter-specific card sprites.
	public Sprite[] TopCards;
	public Sprite[] BottomCards;
	public Sprite[] CenterYellowCards;
    public Sprite[] CenterGreenCards;
    public Sprite[] CenterBlueCards;
    public Sprite[] CenterRedCards;
   
    protected override void mapValues()
    {
        CardParts[2].sprite = BottomCards[(int)card.Suit];
        CardParts[0].sprite = TopCards[(int)card.Suit];

        if (card.Suit == CardSuit.Diamonds)
    	{
            // Subtracting 2 makes each center array start at value 2: a Value of 2 maps to index
            // 0, and a Value of 10 maps to index 8.
            CardParts[1].sprite = CenterYellowCards[(int)card.Value - 2];
        }
        else if (card.Suit == CardSuit.Hearts)
        {
            CardParts[1].sprite = CenterGreenCards[(int)card.Value - 2];
        }
        else if (card.Suit == CardSuit.Spades)
        {
            CardParts[1].sprite = CenterBlueCards[(int)card.Value - 2];
        }
        else if (card.Suit == CardSuit.Clubs)
        {
            CardParts[1].sprite = CenterRedCards[(int)card.Value - 2];
        }
	}
}
