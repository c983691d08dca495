// Stand-in for NGUI's UIInput: a text field holding value, shown on its label if one is set.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField] private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? string.Empty;
            if (label != null)
            {
                label.text = mValue;
            }
        }
    }
}
