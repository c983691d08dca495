using UnitySlot;
using UnityEngine;

/// <summary>
/// The win notification of the slot scene, on the object tagged Notifier: plays the sound set as
/// the current notification.
/// </summary>
public class Notifier : MonoBehaviour
{
    [SerializeField]
    private string currentNotification;

    public void PlayCurrentNotification()
    {
        LogUtil.D(this, "Notification " + currentNotification);
        SoundManager.Instance.Play(currentNotification);
    }
}
