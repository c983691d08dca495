using UnityEngine;

/// <summary>
/// The slot's own settings, on the object tagged SlotContainer: the symbol art (icons[symbol - 1]),
/// the lines as bit masks over the cells (cell = reel * rows + row, row 0 at the top), the pause
/// between shown win lines and the reels' speed.
/// </summary>
public class CurrentSlotInfo : MonoBehaviour
{
    public Sprite[] icons;

    public int[] linesIndex;

    public float lineDelay = 1f;

    public float slotSpeed = 20f;
}
