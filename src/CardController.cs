using UnitySlot;
using UnityEngine;

/// <summary>
/// A card of the risk game drawn from parts: the face's parts (CardParts: the value at the top,
/// the suit in the centre and the value at the bottom) and its back. mapValues puts the card's
/// sprites on the parts; slots with their own art override it.
/// </summary>
public abstract class CardController : AbstractCardController
{
    public SpriteRenderer[] CardParts;

    public SpriteRenderer Back;

    // Indexed by value - 2 and by suit.
    public Sprite[] ValueSprites;
    public Sprite[] SuitSprites;
    public Sprite JokerSprite;

    private CardDescriptor _card;

    private bool _openCard;

    public override CardDescriptor card
    {
        get { return _card; }
        set
        {
            _card = value;
            Show();
        }
    }

    public override bool openCard
    {
        get { return _openCard; }
        set
        {
            // A card cannot be opened without a descriptor.
            _openCard = value && card != null;
            Show();
        }
    }

    public override void ResetState()
    {
        _openCard = false;
        Show();
    }

    protected virtual void mapValues()
    {
        if (card.IsJoker)
        {
            CardParts[1].sprite = JokerSprite;
            return;
        }
        CardParts[0].sprite = ValueSprites[(int)card.Value - 2];
        CardParts[1].sprite = SuitSprites[(int)card.Suit];
        CardParts[2].sprite = ValueSprites[(int)card.Value - 2];
    }

    private void Show()
    {
        if (_openCard)
        {
            mapValues();
        }
        foreach (var part in CardParts)
        {
            part.enabled = _openCard;
        }
        if (Back != null)
        {
            Back.enabled = !_openCard;
        }
    }
}
