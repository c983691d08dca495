/*
 * Shows a score in a label and turns the whole object on or off.
 */
using UnityEngine;

public class WinBox : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private UILabel score;

    #endregion

    #region Control

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show(int score)
    {
        this.score.text = score.ToString();
        this.gameObject.SetActive(true);
    }

    #endregion
}
