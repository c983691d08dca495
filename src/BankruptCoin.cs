/*
 * Every frame, shows Background while the session balance equals exactly 0 and hides it for any
 * other value, even a tiny fraction; IsShowBlink mirrors that state.
 */
using UnityEngine;

public class BankruptCoin : MonoBehaviour
{
    public GameObject Background;

    private bool IsShowBlink = false;

    void Update()
    {
        if (Core.Server.SessionData.Instance.Balance.Equals(0d))
        {
            Background.SetActive(true);
            if (!IsShowBlink)
            {
                IsShowBlink = true;
            }
        }
        else
        {
            Background.SetActive(false);
            if (IsShowBlink)
            {
                IsShowBlink = false;
            }            
        }
    }
}
