/*
 * Strange IoC signal that hands each listener a MatchesAggregateRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchesAggregateRequestSignal: Signal<MatchesAggregateRequestVo>
    {
        public MatchesAggregateRequestSignal(): base()
        { }
    }
}
