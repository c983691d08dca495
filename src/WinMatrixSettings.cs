/// <summary>
/// The rules of the win matrix that the slots share.
/// </summary>
public static class WinMatrixSettings
{
    /// <summary>
    /// The fewest equal symbols in a row that win a line.
    /// </summary>
    public const int MinSeqCountOf_WinLine = 3;
}
