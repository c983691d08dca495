/*
 * Draws a playing card on a SpriteRenderer. The face comes from a table indexed by suit and by
 * card value minus 2, with separate joker and back sprites. Setting card or openCard redraws
 * through UpdateCard. openCard stays false while no card is set, and it disables the attached
 * UIButton while open. Start finds the button and shows the back.
 */
using System;
using UnitySlot;
using UnityEngine;

public class FullSpriteCardController : AbstractCardController
{
    [Serializable]
    public class Suit
    {
        /// <summary>
        /// Faces for one suit, indexed by card value minus 2, so a Value whose integer is 2 maps to
        /// entry 0.
        /// </summary>
        public Sprite[] cards;
    }

    [SerializeField]
    private Suit[] Suits;

    [SerializeField]
    private Sprite Joker;

    [SerializeField]
    private Sprite Back;

    [SerializeField]
    private SpriteRenderer CardRenderer;

    protected CardDescriptor _card;

    private const int CardValueOffset = -2;

    private UIButton button;

    public bool _openCard;

    public override CardDescriptor card
    {
        get { return _card; }
        set
        {
            _card = value;
            UpdateCard();
        }
    }

    public override bool openCard
    {
        get { return _openCard; }
        set
        {
            // With no card the stored flag stays false, so the card can't be shown face up.
            if (card == null)
            {
                _openCard = false;
            }
            else
            {
                _openCard = value;
            }

            // Uses the requested value, not the stored one, so setting true with no card still
            // disables the button.
            button.isEnabled = !value;
            
            UpdateCard();
        }
    }

    private void UpdateCard()
    {
        // With no card the renderer keeps its current sprite.
        if (card == null)
        {
            return;
        }

        if (_openCard)
        {
            if (card.IsJoker)
            {
                CardRenderer.sprite = Joker;
            }
            else
            {
                // For example, a Value of 5 in suit 1 selects Suits[1].cards[3].
                int value = (int) card.Value + CardValueOffset;
                int suit = (int) card.Suit;
                Debug.LogWarning($"card: {value}   suit: {suit}");
                CardRenderer.sprite = Suits[suit].cards[value];
            }
        }
        else
        {
            CardRenderer.sprite = Back;
        }
    }

    void Start()
    {
        _openCard = false;
        button = gameObject.GetComponent<UIButton>();
        ResetState();
    }

    /// <summary>
    /// Shows the back without touching _card or _openCard.
    /// </summary>
    public override void ResetState()
    {
        CardRenderer.sprite = Back;
    }
}
