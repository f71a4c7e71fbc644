/*
 * Everything that can appear in a match event stream, from scoring and cards to phase markers such
 * as kickoffs and shoot-out start and end.
 */
namespace ELVABEX.MVCS.Model
{
    public enum MatchEventType
    {
        /// <summary>
        /// Later members count up from here, so Info is 1 and End is 24; inserting one shifts all
        /// later values.
        /// </summary>
        Undef = 0,
        Info,
        Goal,
        Exchange,
        Incoming,
        Injury,
        YellowCard,
        YellowRedCard,
        RedCard,
        Chance,
        Kickoff1,
        InjuryTimeFirstHalf,
        Kickoff2,
        Halftime,
        InjuryTimeSecondHalf,
        EndRegular,
        EndRegularOvertime,
        Kickoff3,
        Kickoff4,
        Kickoff5,
        OvertimeSideChange,
        EndOvertime,
        PenaltyShootingStart,
        PenaltyShootingEnd,
        End
    }
}
