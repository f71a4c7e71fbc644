namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// How a 1-on-1 match is paid for: with stars or with match tickets.
    /// </summary>
    public enum PaymentType
    {
        Stars,
        Tickets
    }
}
