namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The panels of the 1-on-1 screen, one shown at a time.
    /// </summary>
    public enum ContainerType
    {
        ChooseMatch,
        CupSelection,
        Direct,
        InfoCups,
        InfoSingleMatch,
        Match,
        Matchmaking,
        Options,
        OptionsDirect,
        RunningCup
    }
}
