/*
 * Strange IoC signal that hands each listener a StatsPlayerAggregateRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StatsPlayerAggregateRequestSignal: Signal<StatsPlayerAggregateRequestVo>
    {
        public StatsPlayerAggregateRequestSignal(): base()
        { }
    }
}
