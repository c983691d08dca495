/*
 * A chest whose number comes from the chestId field. A click broadcasts the choice, and each chest
 * that receives the choice disables its collider. Win, lose and open triggers act only when the id
 * in the message matches this chest's id. OpenAnimationComplete reports back through
 * BonusGameContainer.
 */
using UnityEngine;
using UnitySlot;

public class GnomeSuperChest : MonoBehaviour
{
    public int chestId;
    private Animator _anim;

    private void Start()
    {
        _anim = GetComponent<Animator>();
    }

    public void OnOpen()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        // This broadcast also reaches the other chests' SuperGameChooseChestMessage, so only one
        // chest can be picked per round.
        gameBase.BroadcastMessage("SuperGameChooseChestMessage", chestId, SendMessageOptions.RequireReceiver);
        GetComponent<Collider>().enabled = false;
    }


    public void SuperGameChooseChestMessage(int choosedChestId)
    {
        GetComponent<Collider>().enabled = false;
    }

    public void BonusGameStart()
    {
        ResetState();
    }

    private void ResetState()
    {
        GetComponent<Collider>().enabled = true;
        if (_anim != null)
        {
            _anim.SetTrigger("Reset");
        }
    }

    public void SuperGameOpenChestWinMessage(int choosedChestId)
    {
        if (choosedChestId != chestId) return;
        // "Win" or "Lose" plays when the chest opens. "Open" follows only in
        // SuperGameChestWinMessage, and no lose counterpart exists.
        _anim.SetTrigger("Win");
    }

    public void SuperGameOpenChestLoseMessage(int choosedChestId)
    {
        if (choosedChestId != chestId) return;
        _anim.SetTrigger("Lose");
    }

    public void OpenAnimationComplete()
    {
        var gameBase = GameObject.FindGameObjectWithTag("BonusGameContainer");
        gameBase.BroadcastMessage("SuperGameOpenAnimationCompleteMessage", SendMessageOptions.RequireReceiver);
    }

    public void SuperGameChestWinMessage(int choosedChestId)
    {
        if (choosedChestId != chestId) return;
        _anim.SetTrigger("Open");
    }

    public void SuperGameResetMessage()
    {
        ResetState();
    }
}
