/*
 * Strange IoC signal that hands each listener a TeamAggregateRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TeamAggregateRequestSignal: Signal<TeamAggregateRequestVo>
    {
        public TeamAggregateRequestSignal(): base()
        { }
    }
}
