namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The tiers of a 1-on-1 cup, from the lowest.
    /// </summary>
    public enum CupType
    {
        Bronze,
        Silver,
        Gold,
        Platin
    }
}
