/// <summary>
/// Tells a hall item which slot is now centred, and whether the switch sound may play.
/// </summary>
public delegate void SlotRefreshItemDelegate(int slotIndex, bool needSound);
