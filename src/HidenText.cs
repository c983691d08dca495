/*
 * Joins two labels into this one, separated by a space.
 */
using UnityEngine;

public class HidenText : MonoBehaviour
{
    [SerializeField]
    private UILabel self;

    [SerializeField]
    private UILabel left;

    [SerializeField]
    private UILabel right;

    /// <summary>
    /// Rebuilt every frame, so changes to either source label show up at once.
    /// </summary>
    void Update()
    {
        self.text = left.text + " " + right.text;
    }
}
