/*
 * Resumes spinning by sending SpinMessage to the tagged slot game container and closing this
 * popup; nothing happens if no container is found.
 */
using UnitySlot;
using UnityEngine;

public class NotEnoughMoneyController : MonoBehaviour
{
    public void ContinueSpin()
    {
        GameObject gameBonus = GameObject.FindGameObjectWithTag("SlotMenuGameContainer");
        if (gameBonus != null)
        {
            gameBonus.BroadcastMessage("SpinMessage");
            PopupManager.Close("NotEnoughMoney");
        }
    }
}
