namespace UI.Cashbox
{
    /// <summary>
    /// The cashbox's payment tabs; the values index the per-tab arrays of CashInController.
    /// </summary>
    public enum PaymentType
    {
        CreditCard = 0,
        QIWI = 1,
        Mobile = 2
    }
}
