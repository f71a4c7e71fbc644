/*
 * Event kinds with Goal at 1, unlike KeyEventType, where Goal is 0.
 */
namespace ELVABEX.MVCS.Model
{
    public enum KeyeventType
    {
        Undefined,
        Goal,
        YellowCard,
        YellowRedCard,
        RedCard,
        Injury,
        Substitution,
        Incoming,
        Talent
    }
}
