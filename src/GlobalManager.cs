using UnitySlot;
using UnityEngine;

/// <summary>
/// The slot scene's global state, on the object tagged Global: what the current spin has won so far.
/// </summary>
public class GlobalManager : MonoBehaviour
{
    public double WinAmount
    {
        get { return GameState.CurrentGame.TotalWinScore; }
    }
}
