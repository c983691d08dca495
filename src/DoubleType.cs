/// <summary>
/// The risk (double) game a slot plays after a win.
/// </summary>
public enum DoubleType
{
    RedBlack,
    FiveCards
}
