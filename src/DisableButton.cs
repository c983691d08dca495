/*
 * A single button that toggles sound and music together in the shared SessionData, and swaps its
 * own normal and hover sprites to show whether either is on.
 */
using UnityEngine;
using Core.Server;

public class DisableButton : MonoBehaviour
{
    private UIButton soundBtn;

    private Sprite normalState;
    private Sprite disableState;

    void Start()
    {
        var sessionData = SessionData.Instance;
        soundBtn = gameObject.GetComponent<UIButton>();
        // Both sprites are captured before SetButtonSprite runs, because it overwrites
        // normalSprite2D and the original would otherwise be lost.
        normalState = soundBtn.normalSprite2D;
        disableState = soundBtn.disabledSprite2D;

        SetSoundState(sessionData.IsPlaySound);
        SetMusicState(sessionData.IsPlayMusic);

        SetButtonSprite();
    }

    void OnClick()
    {
        // Counts as enabled when either channel is on, so with only music on a click turns both
        // off, and the next click turns both on.
        if(isSoundEnabled())
        {
            SetSoundState(false);
            SetMusicState(false);
        }
        else
        {
            SetSoundState(true);
            SetMusicState(true);
        }

        SetButtonSprite();
    }

    private void SetButtonSprite()
    {
        if (!isSoundEnabled())
        {
            soundBtn.hoverSprite2D = disableState;
            soundBtn.normalSprite2D = disableState;
        }
        else
        {
            soundBtn.hoverSprite2D = normalState;
            soundBtn.normalSprite2D = normalState;
        }
    }

    private bool isSoundEnabled()
    {
        SessionData sessionData = SessionData.Instance;

        if(!sessionData.IsPlayMusic && !sessionData.IsPlaySound)
        {
            return false;
        }

        return true;
    }

    private void SetSoundState(bool state)
    {
        SessionData.Instance.IsPlaySound = state;
    }

    private void SetMusicState(bool state)
    {
        SessionData.Instance.IsPlayMusic = state;
    }

    /// <summary>
    /// Writes back the value already stored, so the only visible effect is refreshing the sprite
    /// after SessionData was changed elsewhere.
    /// </summary>
    private void ChangeSoundStateMessage()
    {
        SetSoundState(SessionData.Instance.IsPlaySound);
        SetButtonSprite();
    }

    private void ChangeMusicStateMessage()
    {
        SetMusicState(SessionData.Instance.IsPlayMusic);
        SetButtonSprite();
    }
}
