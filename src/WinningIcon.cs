/*
 * Displays one reel cell's overlay: a frame sprite, a black backing and an icon whose sorting
 * orders mark the state, 2/4 when idle, 5/6 while a win clip plays and 11/12 while framed.
 * ReelsDecor frames, animates and hides cells through it.
 */
using UnityEngine;

public class WinningIcon : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer frameRenderer;

    [SerializeField]
    private SlotAnimationPlayer iconAnimationPlayer;

    [SerializeField]
    private SpriteRenderer blackBack;

    [SerializeField]
    private SpriteRenderer icon;

    private bool clipPlaying;

    /// <summary>
    /// Builds the clip name from the symbol id; for example, 7 gives "7:win:overlay".
    /// </summary>
    public void PlayWinClip(int symbol)
    {
        PlayClip(symbol + ":win:overlay");
    }

    public void PlayClip(string clipName)
    {
        gameObject.SetActive(true);
        iconAnimationPlayer.TryPlayClip(clipName);
        blackBack.sortingOrder = 5;
        icon.sortingOrder = 6;
        clipPlaying = true;
    }

    public void Show()
    {
        icon.enabled = true;
        blackBack.enabled = true;
    }

    /// <summary>
    /// Plays the free-game clip with the backing and icon hidden; this does not set clipPlaying.
    /// </summary>
    public void PlayFreeGameClip(int symbol)
    {
        gameObject.SetActive(true);
        iconAnimationPlayer.TryPlayClip(symbol + ":freegame");
        icon.enabled = false;
        blackBack.enabled = false;

    }

    public void ShowFrame(Sprite frame)
    {
        gameObject.SetActive(true);
        frameRenderer.sprite = frame;
        blackBack.sortingOrder = 11;
        icon.sortingOrder = 12;
    }

    public void HideFrame()
    {
        frameRenderer.sprite = null;
        // Drops a framed cell back to animation order while a clip plays, else to idle order.
        blackBack.sortingOrder = clipPlaying ? 5 : 2;
        icon.sortingOrder = clipPlaying ? 6 : 4;
    }

    /// <summary>
    /// Restores idle order, stops the animation, clears its sprite and deactivates the cell, so
    /// only a later play or ShowFrame call brings it back.
    /// </summary>
    public void Hide()
    {
        HideFrame();
        blackBack.sortingOrder = 2;
        icon.sortingOrder = 4;
        clipPlaying = false;
        iconAnimationPlayer.Animate = false;
        iconAnimationPlayer.GetComponent<SpriteRenderer>().sprite = null;
        gameObject.SetActive(false);
    }
}
