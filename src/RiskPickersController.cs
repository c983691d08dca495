using UnityEngine;

/// <summary>
/// Marks the card the player picked in the five-card risk game: one picker per player card.
/// </summary>
public class RiskPickersController : MonoBehaviour
{
    public GameObject[] pickers;

    public void Activate1()
    {
        Activate(0);
    }

    public void Activate2()
    {
        Activate(1);
    }

    public void Activate3()
    {
        Activate(2);
    }

    public void Activate4()
    {
        Activate(3);
    }

    public void ResetState()
    {
        Activate(-1);
    }

    private void Activate(int index)
    {
        for (int i = 0; i < pickers.Length; i++)
        {
            pickers[i].SetActive(i == index);
        }
    }
}
