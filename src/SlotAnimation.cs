using UnityEngine;

/// <summary>
/// One named sprite clip; SlotAnimationLibrary finds it among its children by ClipName, and
/// SlotAnimationPlayer plays its frames.
/// </summary>
public class SlotAnimation : MonoBehaviour
{
    public string ClipName;

    public Sprite[] Frames;

    /// <summary>
    /// Frames per second.
    /// </summary>
    public float FrameRate = 12f;

    /// <summary>
    /// A looping clip repeats until it is stopped; otherwise it ends after its last frame.
    /// </summary>
    public bool Loop;
}
