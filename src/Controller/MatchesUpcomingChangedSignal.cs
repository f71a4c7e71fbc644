/*
 * Strange IoC signal that hands each listener a MatchesUpcomingChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchesUpcomingChangedSignal: Signal<MatchesUpcomingChangedVo>
    {
        public MatchesUpcomingChangedSignal(): base()
        { }
    }
}
