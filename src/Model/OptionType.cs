namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Which 1-on-1 options are shown: those of a season match or of a direct challenge.
    /// </summary>
    public enum OptionType
    {
        Season,
        Direct
    }
}
