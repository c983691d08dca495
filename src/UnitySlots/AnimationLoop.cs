namespace UnitySlots
{
    /// <summary>
    /// Whether a frame animation plays once or repeats.
    /// </summary>
    public enum AnimationLoop
    {
        Once,
        Loop
    }
}
