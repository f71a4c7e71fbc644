/*
 * Phases of a live match ticker, listed in match order from Start through overtime and penalties
 * to three end states.
 */
namespace ELVABEX.MVCS.Model
{
    public enum LivetickerState
    {
        Undefined,
        Start,
        PreKickoff,
        FirstHalf,
        Halftime,
        SecondHalf,
        EndRegular,
        PreOvertime,
        OvertimeFirstHalf,
        OvertimeSecondHalf,
        Penalty,
        End,
        EndPenalty,
        EndNoOvertime
    }
}
