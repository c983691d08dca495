// Stand-in for NGUI's UIDrawCall: only its Clipping kinds are used (by UIPanel.clipping).
public class UIDrawCall
{
    public enum Clipping
    {
        None,
        TextureMask,
        SoftClip,
        ConstrainButDontClip,
    }
}
