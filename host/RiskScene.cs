// The risk (double) part of the slot scene, as the slot's scene holds it: the container that
// SlotController switches on, with the red/black game and its history, or the five cards with the
// dealer's card, the pickers and the step counter. Typed words: double, red, black, card 1..4, take.
using System;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the risk container under the slot controller, picks red/black or five-card doubling
    /// from the selected slot's name, and binds the typed words. Both games share one step counter.
    /// Red/black adds either island's own DoubleGame or the base controller; slots listed in
    /// OwnViews get no views here, and the others get an animator, a history and a picker, wired
    /// into private fields through SlotScene.Set by field name. Five cards builds five card
    /// controllers, each with a back, a joker and thirteen sprites per suit, plus four pickers.
    /// </summary>
    public static class RiskScene
    {
        // The slots that double on red or black; the others play five cards.
        private static readonly string[] RedBlackSlots =
        {
            "bookofra", "columbus", "luckylady", "oliversbar", "sharky", "secretelixir", "justjewels",
            "bananas", "sizzlinghotdeluxe", "dolphins", "sweetlife", "bigrobbery", "island"
        };

        // The slots whose scenes hold their own red/black views (host/Slots/*.cs); island's game is its own.
        private static readonly string[] OwnViews = { "sweetlife", "bigrobbery", "island" };

        private static Sprite Art(string name)
        {
            return (Sprite)Resources.Load("Risk/" + name, typeof(Sprite));
        }

        public static void Build(SlotController controller, Dictionary<string, Action<string>> buttons)
        {
            var risk = Scenes.Child(controller.gameObject, "Risk");
            controller.riskGame = risk;
            // The selected slot name comes from GamePrefs, and any name not in RedBlackSlots plays
            // five cards.
            controller.doubleType = RedBlackSlots.Contains(GamePrefs.GetString("selectedSlot")) ? DoubleType.RedBlack : DoubleType.FiveCards;
            // The one step counter is handed to whichever game gets built.
            var step = Scenes.Child(risk, "Step").AddComponent<RiskStepController>();
            step.label = step.gameObject.AddComponent<UILabel>();

            // DoubleMessage is broadcast to every component on the controller's object and its
            // children.
            buttons["double"] = word => controller.gameObject.BroadcastMessage("DoubleMessage");
            buttons["take"] = word => controller.RiskGameEnded();
            if (controller.doubleType == DoubleType.RedBlack)
            {
                var game = BuildRedBlack(risk, step);
                buttons["red"] = word => HallScene.Click(game.gameObject, game.RedChoice);
                buttons["black"] = word => HallScene.Click(game.gameObject, game.BlackChoice);
            }
            else
            {
                var game = BuildFiveCards(risk, step);
                // Card N calls the tap method at index N-1, so "card 1" runs FirstCardTapped and
                // "card 4" runs FouthCardTapped.
                Action<int> pick = card => new Action[] { game.FirstCardTapped, game.SecondCardTapped, game.ThirdCardTapped, game.FouthCardTapped }[card - 1]();
                // Going through Click, a pick is refused while the five-card object is not active
                // in the hierarchy.
                buttons["card"] = word => HallScene.Click(game.gameObject, () => pick(int.Parse(word)));
            }
        }

        private static RedBlackRiskController BuildRedBlack(GameObject risk, RiskStepController step)
        {
            var go = Scenes.Child(risk, "RedBlack");
            var slot = GamePrefs.GetString("selectedSlot");
            // The game component is added by type and cast back, so island gets its own DoubleGame
            // and the others the base controller.
            var game = (RedBlackRiskController)go.AddComponent(slot == "island" ? typeof(Island.DoubleGame) : typeof(RedBlackRiskController));
            game.stepController = step;
            // These slots return right after the step is set, without views built here.
            if (OwnViews.Contains(slot))
            {
                return game;
            }

            var animatorObject = Scenes.Child(go, "Card");
            animatorObject.AddComponent<Animator>();
            var animator = animatorObject.AddComponent<RedBlackAnimator>();
            // Each colour gets a one-entry result array, and Back is the state the animator resets
            // to.
            SlotScene.Set(animator, "redResults", Results("Red"));
            SlotScene.Set(animator, "blackResults", Results("Black"));
            SlotScene.Set(animator, "resetStateName", "Back");
            SlotScene.Set(game, "animator", animator);

            var historyObject = Scenes.Child(go, "History");
            var history = historyObject.AddComponent<RedBlackHistory>();
            SlotScene.Set(history, "defaultBack", Art("back"));
            SlotScene.Set(history, "current", Scenes.Child(historyObject, "Current").AddComponent<SpriteRenderer>());
            // The history gets five slot renderers, Slot0 to Slot4.
            SlotScene.Set(history, "historySlots", Enumerable.Range(0, 5).Select(i => Scenes.Child(historyObject, "Slot" + i).AddComponent<SpriteRenderer>()).ToArray());
            SlotScene.Set(game, "history", history);

            var picker = Scenes.Child(go, "Picker").AddComponent<RedBlackPicker>();
            SlotScene.Set(picker, "redPicker", Scenes.Child(picker.gameObject, "Red").AddComponent<SpriteRenderer>());
            SlotScene.Set(picker, "blackPicker", Scenes.Child(picker.gameObject, "Black").AddComponent<SpriteRenderer>());
            SlotScene.Set(game, "picker", picker);
            return game;
        }

        // The animator's possible throws of one colour (its nested RiskResult entries).
        private static Array Results(string colour)
        {
            // RiskResult is a non-public nested type, so it is created and filled through
            // reflection, with AnimatorStateName "Red" or "Black" and the icon from Risk/red or
            // Risk/black.
            var type = typeof(RedBlackAnimator).GetNestedType("RiskResult", System.Reflection.BindingFlags.NonPublic);
            var result = Activator.CreateInstance(type);
            type.GetField("AnimatorStateName").SetValue(result, colour);
            type.GetField("IconForHistory").SetValue(result, Art(colour.ToLowerInvariant()));
            // The array is created with RiskResult as its element type, so it can be set on a
            // field typed as that array.
            var results = Array.CreateInstance(type, 1);
            results.SetValue(result, 0);
            return results;
        }

        private static FiveCardsRiskController BuildFiveCards(GameObject risk, RiskStepController step)
        {
            var go = Scenes.Child(risk, "FiveCards");
            var game = go.AddComponent<FiveCardsRiskController>();
            game.stepController = step;
            var suits = new[] { "clubs", "diamonds", "hearts", "spades" };
            game.Cards = Enumerable.Range(0, 5).Select(i =>
            {
                var cardObject = Scenes.Child(go, "Card" + i);
                cardObject.AddComponent<UIButton>();
                var card = cardObject.AddComponent<FullSpriteCardController>();
                SlotScene.Set(card, "CardRenderer", cardObject.AddComponent<SpriteRenderer>());
                SlotScene.Set(card, "Back", Art("back"));
                SlotScene.Set(card, "Joker", Art("joker"));
                // Suits follow the order clubs, diamonds, hearts, spades, each with sprites for
                // values 2 to 14, such as Risk/2_clubs.
                SlotScene.Set(card, "Suits", suits.Select(suit => new FullSpriteCardController.Suit
                {
                    cards = Enumerable.Range(2, 13).Select(value => Art(value + "_" + suit)).ToArray()
                }).ToArray());
                return (AbstractCardController)card;
            }).ToArray();
            game.pickerController = Scenes.Child(go, "Pickers").AddComponent<RiskPickersController>();
            // The four pickers are children named Picker1 to Picker4.
            game.pickerController.pickers = Enumerable.Range(1, 4).Select(i => Scenes.Child(game.pickerController.gameObject, "Picker" + i)).ToArray();
            return game;
        }
    }
}
