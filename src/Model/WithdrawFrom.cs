/*
 * Withdrawal sources; default(WithdrawFrom) is AutomaticMatchmaking, not Nothing.
 */
namespace ELVABEX.MVCS.Model
{
    public enum WithdrawFrom
    {
        AutomaticMatchmaking,
        DirectChallenge,
        Nothing
    }
}
