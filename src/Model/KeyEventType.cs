/*
 * Key match events; Undef is last, so default(KeyEventType) is Goal.
 */
namespace ELVABEX.MVCS.Model
{
    public enum KeyEventType
    {
        Goal,
        Exchange,
        Injury,
        YellowCard,
        YellowRedCard,
        RedCard,
        Incoming,
        GoalPenaltyShooting,
        Undef
    }
}
