/*
 * Marks which colour was picked by enabling a red or black highlight sprite and its optional
 * label; Awake hides both, and each Activate method turns on only its own side without hiding the
 * other.
 */
using UnityEngine;

public class RedBlackPicker : MonoBehaviour
{
    
    [SerializeField]
    private SpriteRenderer redPicker;
    [SerializeField]
    private UILabel redSelectedLabel;
    
    [SerializeField]
    private SpriteRenderer blackPicker;
    [SerializeField]
    private UILabel blackSelectedLabel;

    public virtual void Awake()
    {
        ResetState();
    }

    public virtual void ResetState()
    {
        redPicker.enabled = false;
        // The labels are optional and checked for null, but the picker renderers are not, so both
        // must be assigned.
        if (redSelectedLabel != null)
        {
            redSelectedLabel.enabled = false;
        }

        blackPicker.enabled = false;
        if (blackSelectedLabel != null)
        {
            blackSelectedLabel.enabled = false;
        }
    }

    public  virtual void ActivateRed()
    {
        redPicker.enabled = true;
        if (redSelectedLabel != null)
        {
            redSelectedLabel.enabled = true;
        }
    }

    public virtual void ActivateBlack()
    {
        blackPicker.enabled = true;
        if (blackSelectedLabel != null)
        {
            blackSelectedLabel.enabled = true;
        }
    }
}
