/*
 * Turns super-game and bonus-wagon broadcast messages into SoundManager keys, one sound per
 * message. The two wagon-complete receivers play nothing.
 */
using UnityEngine;
using UnitySlot;

public class GnomeSoundsSuper : MonoBehaviour
{
    public void SuperGameShowScoreMessage()
    {
        SoundManager.Instance.Play("super:show:win");
    }

    public void SuperGameChooseChestMessage()
    {
        SoundManager.Instance.Play("super:open");
    }

    public void SuperGameChestWinMessage()
    {
        SoundManager.Instance.Play("super:win");
    }

    public void SuperGameChestLoseMessage()
    {
        SoundManager.Instance.Play("super:lose");
    }

    public void BonusGameLeverStartMessage()
    {
        SoundManager.Instance.Play("bonus:pull");
    }

    public void BonusGameWagonLoseMessage()
    {
        SoundManager.Instance.Play("bonus:open");
    }

    /// <summary>
    /// Wagon win and loss both play the same opening sound. The distinct outcome sounds come from
    /// the gem and slime messages.
    /// </summary>
    public void BonusGameWagonWinMessage()
    {
        SoundManager.Instance.Play("bonus:open");
    }

    public void BonusGameSlimeSoundMessage(bool protect)
    {
        // protect true gives the key "bonus:lose:umb", and false gives "bonus:lose".
        SoundManager.Instance.Play("bonus:lose" + (protect ? ":umb" : string.Empty));
    }

    public void BonusGameGemSoundMessage()
    {
        SoundManager.Instance.Play("bonus:win");
    }

    public void BonusGameGnomeWagonCompleteMessage()
    {
    }

    public void zzzBonusGameGnomeWagonCompleteMessage()
    {
    }
}
