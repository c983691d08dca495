namespace UnitySlot
{
    /// <summary>
    /// Which screen opened the registration popup.
    /// </summary>
    public enum RegistrationType
    {
        Billing,
        Support,
        Settings
    }
}
