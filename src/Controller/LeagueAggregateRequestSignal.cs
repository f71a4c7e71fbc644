/*
 * Strange IoC signal that hands each listener a LeagueAggregateRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LeagueAggregateRequestSignal: Signal<LeagueAggregateRequestVo>
    {
        public LeagueAggregateRequestSignal(): base()
        { }
    }
}
