/*
 * Shows red/black results as sprites, with the latest in current and older ones in historySlots.
 * AddImmediately fills slots in order. Add shows a result in current and, on a win, moves it into
 * history after 1 s while dropping the oldest. OnEnable completes that move if a result is still
 * showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySlot;

public class RedBlackHistory : RedBlackHistoryBase
{
    [SerializeField]
    private Sprite defaultBack;

    [SerializeField]
    private SpriteRenderer current;

    [SerializeField]
    private SpriteRenderer[] historySlots;

    /// <summary>
    /// Shift writes this many slots, so history must hold at least 5 entries and historySlots at
    /// least 5 renderers.
    /// </summary>
    private const int height = 5;

    private List<Sprite> history = new List<Sprite>();

    void OnEnable()
    {
        // A result still in current when enabled is moved into history now, but only once history
        // has entries.
        if (current.sprite != defaultBack && history.Count > 0)
        {
            Shift();
        }
    }

    public override int GetHeight()
    {
        return height;
    }

    public override void AddImmediately(Sprite sprite)
    {
        // The slot index is the current count, so the n-th call fills slot n-1, and more calls
        // than slots throw.
        historySlots[history.Count].sprite = sprite;
        history.Add(sprite);
    }

    public override void Add(Sprite sprite)
    {
        current.sprite = sprite;
        // On a loss the result stays in current and never enters history.
        if (GameState.CurrentGame.IsDoubleWin)
        {
            Invoke("Shift", 1f);
        }
    }

    void Shift()
    {
        // Adding then removing keeps the count constant, so [a,b,c,d,e] plus f becomes
        // [b,c,d,e,f].
        history.Add(current.sprite);
        current.sprite = defaultBack;

        history.RemoveAt(0);
        for (int i = 0; i < height; i++)
        {
            historySlots[i].sprite = history[i];
        }
    }
}
