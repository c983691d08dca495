/// <summary>
/// Where an OpenPopup button sits: on a scene, or inside another popup (the opened popup is then
/// told it comes from a popup).
/// </summary>
public enum PopupSource
{
    FromScene,
    FromPopup
}
