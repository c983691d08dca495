/*
 * Runs the chest bonus. On enable it copies the current reel symbols onto a row of sprite
 * renderers, shows one chest per symbol 10 (at most five) and records the starting win. Each chest
 * click goes to ServerHelper.SafeBonusGame, and its success callback plays win or lose animations
 * and stores the returned score and coefficient on that chest's BonusWinAnimation. The
 * allChestBlocked flag ignores further clicks until a winning opening unblocks after one second.
 * When no lives remain, the score animations and BonusEnded are scheduled with Invoke, which finds
 * methods by name, so renaming them breaks these calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnitySlot;

namespace Pirate
{
public class ChestBonusController : MonoBehaviour
{
    [SerializeField]
    private Sprite[] icons;
    [SerializeField]
    private GameObject fakeReelParent;
    private SpriteRenderer[] reelIcons;
    [SerializeField]
    private Animator[] chests;
    private bool[] chestOpened;
    private UILabel[] chestPoints;
    [SerializeField]
    private Animator pirate;
    [SerializeField]
    private BonusWinAnimation[] chestScoreAnimations;
    [SerializeField]
    private BonusChanger bonusChanger;

    private bool allChestBlocked;
    private int lastOpenedChestIndex;
    private bool showScoreAnimations;
    private double startScore;

    void Awake()
    {
        UnblockAllChest();

        reelIcons = fakeReelParent.GetComponentsInChildren<SpriteRenderer>();
        chestOpened = new bool[chests.Length];
        chestPoints = new UILabel[chests.Length];
        for (int i = 0; i < chests.Length; i++)
        {
            chestPoints[i] = chests[i].GetComponentInChildren<UILabel>();
            chestScoreAnimations[i] = chests[i].GetComponent<BonusWinAnimation>();
        }
        // Reset writes to chestOpened and chestPoints, so it has to follow their allocation above.
        Reset();
    }

    private void PlayScoreAnimations()
    {
        showScoreAnimations = true;
        CommonHelper.SlotMenuInfoBar.Win = startScore;
        foreach (var anim in chestScoreAnimations)
        {
            anim.PlayWinAnimationMessage();
        }
    }

    void OnEnable()
    {        
        UnblockAllChest();
        Reset();

        int frameIndex = 0;
        List<int> reelSymbols = GameState.CurrentGame.ReelSymbols;
        if (reelSymbols.Count == 0)
        {
            return;
        }
        foreach(var icon in reelIcons)
        {
            // Reel symbol ids are 1-based while the sprite array is 0-based, so symbol 3 uses
            // icons[2]. reelSymbols needs at least as many entries as there are renderers.
            int iconId = reelSymbols[frameIndex] - 1;
            icon.sprite = icons[iconId];            
            frameIndex++;
        }

        int chestCount = Mathf.Min(5, reelSymbols.Count(x => x == 10));
        for(int i = 0; i < chestCount; i++)
        {
            chests[i].gameObject.SetActive(true);
            chests[i].SetTrigger("Reset");
        }

        pirate.Play("StartChestBonus");

        showScoreAnimations = false;
        startScore = CommonHelper.SlotMenuInfoBar.Win;
        for (int i = 0; i < chestScoreAnimations.Length; i++)
        {
            chestScoreAnimations[i].Score = 0;
            chestScoreAnimations[i].Coef = 0;
        }
    }

    void Update()
    {
        // A zero bonus score marks a losing opening. That chest, the last one opened, keeps its
        // current text, while every other opened chest shows its BonusWinAnimation coefficient
        // each frame.
        bool isClosed = GameState.BonusGame.Score == 0;
        int winChestIndex = isClosed ? lastOpenedChestIndex : -1;
        if (showScoreAnimations)
        {
            for (int i = 0; i < chestScoreAnimations.Length; i++)
            {
                if (chestOpened[i] && i != winChestIndex)
                {
                    chestPoints[i].text = chestScoreAnimations[i].Coef.ToString();
                }
            }
        }        
    }

    private void UnblockAllChest()
    {
        allChestBlocked = false;
    }

    public void Open(Animator chest)
    {
        // The animator passed in must be one of chests, since its index selects the flags, labels
        // and score animations.
        int index = chests.ToList().IndexOf(chest);
        if(chestOpened[index] || allChestBlocked)
        {
            return;
        }

        lastOpenedChestIndex = index;
        // Blocking before the server reply stops a second click from sending another request. Only
        // the winning branch unblocks, so after a losing chest, clicks stay ignored until
        // BonusEnded.
        allChestBlocked = true;
        chestOpened[index] = true;
        ServerHelper.SafeBonusGame(
            () =>
            {
                SoundManager.Instance.Play("bonus:chest:open");
                if (GameState.BonusGame.Score > 0)
                {
                    pirate.Play("CannonShot");
                    chest.Play("OpeningWin");
                    Invoke("SetScore", 0.8f);
                    Invoke("UnblockAllChest", 1f);
                }
                else
                {
                    for (int i = 0; i < chestOpened.Length; i++)
                    {
                        if (!chestOpened[i])
                        {                            
                            chests[i].Play("StaticWithoutArrow");
                        }
                    }
                    chest.Play("OpeningLose");
                    pirate.Play("EndChestBonus");
                }

                chestScoreAnimations[index].Score = GameState.BonusGame.Score;
                chestScoreAnimations[index].Coef = GameState.BonusGame.Coef;

                if (GameState.BonusGame.Lives == 0)
                {
                    Invoke("PlayScoreAnimations", 0.85f);
                    // The end is delayed by one second per opened chest plus 0.9 s; for example,
                    // three opened chests give 3.9 s.
                    Invoke("BonusEnded", chestOpened.Count(x => x) * 1f + 0.9f);
                }
            },
            () => 
            {
                // On the failure callback, pending Invokes such as SetScore are cancelled before
                // the bonus is closed.
                CancelInvoke();
                BonusEnded();
            },
             "safe");        
    }

    private void SetScore()
    {
        SoundManager.Instance.Play("bonus:chest:win");
        chestPoints[lastOpenedChestIndex].text = GameState.BonusGame.Coef.ToString();
    }

    private void Reset()
    {
        for (int i = 0; i < chests.Length; i++)
        {
            chests[i].gameObject.SetActive(false);
            chestOpened[i] = false;
            chestPoints[i].text = string.Empty;
        }
    }

    private void BonusEnded()
    {
        UnblockAllChest();
        Reset();
        bonusChanger.EndBonus();
    }
}
}
