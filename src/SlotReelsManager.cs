using System.Collections;
using System.Collections.Generic;
using UnitySlot;
using UnityEngine;

/// <summary>
/// The reels: a column of cells per reel under this object (cell = reel * rows + row). Spinning
/// shows passing symbols on every reel until the reel is stopped on its symbols from
/// GameState.CurrentGame.ReelSymbols; each cell set is told to the slot's scripts (SetIconMessage).
/// </summary>
public class SlotReelsManager : MonoBehaviour
{
    public int reelsCount = 5;

    public int rowsCount = 3;

    private readonly List<SpriteRenderer> cells = new List<SpriteRenderer>();

    private bool[] spinning;

    private CurrentSlotInfo slotInfo;

    private Sprite[] icons;

    void Awake()
    {
        icons = GetSlotInfo().icons;
        spinning = new bool[reelsCount];
        for (int reel = 0; reel < reelsCount; reel++)
        {
            var column = new GameObject("Reel" + reel);
            column.transform.SetParent(transform);
            for (int row = 0; row < rowsCount; row++)
            {
                var cell = new GameObject("Cell" + row);
                cell.transform.SetParent(column.transform);
                cells.Add(cell.AddComponent<SpriteRenderer>());
                cell.AddComponent<SlotAnimationPlayer>();
            }
        }
    }

    public Vector2 GetReelsSize()
    {
        return new Vector2(reelsCount, rowsCount);
    }

    public CurrentSlotInfo GetSlotInfo()
    {
        if (slotInfo == null)
        {
            slotInfo = GameObject.FindGameObjectWithTag("SlotContainer").GetComponent<CurrentSlotInfo>();
        }
        return slotInfo;
    }

    public bool IsSpinning(int reel)
    {
        return spinning[reel];
    }

    /// <summary>
    /// The symbol art from now on; RedrawReels shows it.
    /// </summary>
    public void FillIcons(Sprite[] newIcons)
    {
        icons = newIcons;
    }

    /// <summary>
    /// Shows GameState.CurrentGame.ReelSymbols on the stopped reels.
    /// </summary>
    public void RedrawReels()
    {
        for (int reel = 0; reel < reelsCount; reel++)
        {
            if (!spinning[reel])
            {
                DrawReel(reel);
            }
        }
    }

    public void StartSpin()
    {
        for (int reel = 0; reel < reelsCount; reel++)
        {
            spinning[reel] = true;
        }
    }

    public void StopReel(int reel)
    {
        spinning[reel] = false;
        DrawReel(reel);
    }

    /// <summary>
    /// Plays (or stops) the bonus animation on the cells holding a symbol of the queued bonus games.
    /// </summary>
    public void AnimateBonusCells(bool animate)
    {
        var bonusSymbols = new List<int>();
        var keywords = GameState.CurrentGame.BonusKeywords ?? new BonusGameData[0];
        foreach (var game in GameState.CurrentGame.CurrentSuperGames)
        {
            int symbol = game.Symbol;
            foreach (var known in keywords)
            {
                if (symbol == 0 && known.Keyword == game.Keyword)
                {
                    symbol = known.Symbol;
                }
            }
            bonusSymbols.Add(symbol);
        }
        var symbols = GameState.CurrentGame.ReelSymbols;
        for (int i = 0; i < cells.Count && symbols != null && i < symbols.Count; i++)
        {
            var player = cells[i].GetComponent<SlotAnimationPlayer>();
            if (animate && bonusSymbols.Contains(symbols[i]))
            {
                player.TryPlayClip(symbols[i] + ":bonus");
            }
            else
            {
                player.Animate = false;
            }
        }
    }

    /// <summary>
    /// Plays (or stops) the named clip on every cell whose symbol has one ("10:freeSpin").
    /// </summary>
    public void AnimateBonusCells(bool animate, string clipName)
    {
        var symbols = GameState.CurrentGame.ReelSymbols;
        for (int i = 0; i < cells.Count && symbols != null && i < symbols.Count; i++)
        {
            var player = cells[i].GetComponent<SlotAnimationPlayer>();
            if (!animate || !player.TryPlayClip(symbols[i] + ":" + clipName))
            {
                player.Animate = false;
            }
        }
    }

    void Update()
    {
        // A spinning reel shows a passing symbol each frame.
        for (int reel = 0; reel < reelsCount; reel++)
        {
            if (spinning[reel] && icons != null && icons.Length > 0)
            {
                for (int row = 0; row < rowsCount; row++)
                {
                    cells[reel * rowsCount + row].sprite = icons[Random.Range(0, icons.Length)];
                }
            }
        }
    }

    private void DrawReel(int reel)
    {
        var symbols = GameState.CurrentGame.ReelSymbols;
        for (int row = 0; row < rowsCount; row++)
        {
            int index = reel * rowsCount + row;
            if (symbols != null && index < symbols.Count && icons != null && symbols[index] >= 1 && symbols[index] <= icons.Length)
            {
                cells[index].sprite = icons[symbols[index] - 1];
                cells[index].GetComponent<SlotAnimationPlayer>().DefaultPlaceHolder = cells[index].sprite;
                CommonHelper.SlotController.gameObject.BroadcastMessage("SetIconMessage", index, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
