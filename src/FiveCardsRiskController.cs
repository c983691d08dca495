/*
 * Drives a five-card double-up round from GameState. Half a second after InitScene the dealer card
 * is opened in slot 0 and taps are allowed. A tap on a player card activates its picker, blocks
 * further taps and sends the card number 1-4 to the server through the base class's SendRequest.
 * ShowStepResult plays the win, forward or lose reaction, opens the chosen card at once and the
 * rest 0.7 s later. PrepareNextStep opens the dealer card again for the next step, and ResetState
 * closes every card. If revealing fails, the error is rethrown as a NullReferenceException with a
 * diagnostic message.
 */
using System;
using System.Linq;
using Core;
using Core.Server;
using UnitySlot;

public class FiveCardsRiskController : RiskController
{
    /// <summary>
    /// Optional, since every call on it is guarded by a null check.
    /// </summary>
    public CharacterAnimator animator;
    
    /// <summary>
    /// Index 0 is the dealer card. Index i for i from 1 up shows DoubleCards[i], so the array needs
    /// at least DoubleCards.Length entries.
    /// </summary>
    public AbstractCardController[] Cards;

    public RiskPickersController pickerController;

    /// <summary>
    /// Set when the dealer card opens and cleared when a request is sent, so each step sends at
    /// most one request.
    /// </summary>
    private bool canOpenCard;

    public override void InitScene()
    {
        base.InitScene();

        if (animator != null)
        {
            animator.ResetState();
        }

        // Invoke resolves the method by its string name at runtime, so renaming OpenDealerCard
        // breaks the delayed reveal without a compile error.
        Invoke("OpenDealerCard", 0.50f);
    }
    
    private void OpenDealerCard()
    {
        SoundManager.Instance.Play("risk:open");
        // card is assigned before openCard because FullSpriteCardController forces openCard to
        // false while card is null.
        Cards[0].card = CardDescriptor.FromIndex(GameState.CurrentGame.DealerDoubleCard);
        Cards[0].openCard = true;

        canOpenCard = true;
    }

    private void ShowPlayerChoice()
    {
        // The selected index is used directly as a position in both Cards and DoubleCards.
        int index = GameState.CurrentGame.DoubleSelectedCardIndex;
        Cards[index].card = CardDescriptor.FromIndex(GameState.CurrentGame.DoubleCards[index]);
        Cards[index].openCard = true;
    }

    private void ShowFullStepResult()
    {
        try
        {
            // Starts at 1 to skip the dealer card. The chosen card is assigned again with the same
            // value.
            for (var i = 1; i < GameState.CurrentGame.DoubleCards.Length; ++i)
            {
                int cardIndex = GameState.CurrentGame.DoubleCards[i];
                Cards[i].card = CardDescriptor.FromIndex(cardIndex);
                Cards[i].openCard = true;
            }
        }
        catch
        {
            // Any failure in the loop is traced to whichever is null: CurrentGame, DoubleCards or
            // Cards. Otherwise it reports the index of the first null card, which reads "-1 card"
            // when none is null, for example after an index past the end of Cards.
            var doubleCards = "empty";
            string isNull = "unknown";
            CurrentGameState currentGame = GameState.CurrentGame;
            if (currentGame == null)
            {
                isNull = "CurrentGame";
            }
            else if (currentGame.DoubleCards == null)
            {
                isNull = "DoubleCards";
            }
            else
            {
                doubleCards = string.Join(",", currentGame.DoubleCards.Select(x => x.ToString())
                    .ToArray());
                if (Cards == null)
                {
                    isNull = "Cards";
                }
                else
                {
                    isNull = Cards.ToList().IndexOf(null) + " card";
                }
            }
            // A missing game is reported as "null" and a missing game name as "empty".
            var currentGameString = currentGame == null ? "null" : currentGame.Game ?? "empty";
            var message = string.Format("{0} is null with {1} cards in {2} slot by [{3}]",
                isNull, doubleCards, currentGameString, SessionData.Instance.DeviceIdentifier);
            throw new NullReferenceException(message);
        }
    }

    private void SetAnimatorState()
    {
        // A forward win plays "risk:open" with the forward animation. Any other win plays
        // "risk:win" with the win animation. A loss plays "risk:open" with the lose animation.
        if (GameState.CurrentGame.IsDoubleWin)
        {
            if (GameState.CurrentGame.IsDoubleForward)
            {
                SoundManager.Instance.Play("risk:open");
                if (animator != null)
                {
                    animator.RiskWinForward();
                }
            }
            else
            {
                SoundManager.Instance.Play("risk:win");
                if (animator != null)
                {
                    animator.RiskWinAnimate();
                }
            }
        }
        else
        {
            SoundManager.Instance.Play("risk:open");
            if (animator != null)
            {
                animator.RiskLoseAnimate();
            }
        }
    }

    /// <summary>
    /// The animation starts before the chosen card is revealed. The remaining cards follow after
    /// 0.7 s, and the method returns 2.7.
    /// </summary>
    protected override float ShowStepResult()
    {
        SetAnimatorState();

        ShowPlayerChoice();
        Invoke("ShowFullStepResult", 0.7f);
        return 2.7f;
    }

    protected override void PrepareNextStep()
    {
        // Reusing OpenDealerCard also sets canOpenCard again, so taps work in the next step.
        OpenDealerCard();
    }

    /// <summary>
    /// A mismatched double type on slotController is only logged; the request is still sent.
    /// </summary>
    void makeRequest(int cardnum)
    {
        if (slotController.doubleType != DoubleType.FiveCards)
        {
            LogUtil.E(this,"risk settings on SlotController do not match the assigned component!!",gameObject);
        }
        
        // Cleared before sending, so taps are ignored until OpenDealerCard runs again.
        canOpenCard = false;
        // The server call is deferred inside a delegate. It runs only when SendRequest invokes it,
        // with whatever callback is passed in.
        RequestDelegate request = callback =>
        {
            ServerHelper.DoubleFiveCardsGameRequest(cardnum, callback);
        };

        SendRequest(request);
    }

    /// <summary>
    /// Each tap handler pairs one picker activation with card number 1-4 and does nothing unless
    /// canOpenCard is true.
    /// </summary>
    public void FirstCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate1();
            makeRequest(1);
        }
    }

    public void SecondCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate2();
            makeRequest(2);
        }
    }

    public void ThirdCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate3();
            makeRequest(3);
        }
    }

    public void FouthCardTapped()
    {
        if (canOpenCard)
        {
            pickerController.Activate4();
            makeRequest(4);
        }
    }

    /// <summary>
    /// Clears picker state and the open flags only; the assigned card values stay.
    /// </summary>
    protected override void ResetState()
    {
        pickerController.ResetState();
        foreach (var card in Cards)
        {
            card.openCard = false;
        }
    }
}
