/*
 * Strange IoC signal that hands each listener a LivetableAggregateRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetableAggregateRequestSignal: Signal<LivetableAggregateRequestVo>
    {
        public LivetableAggregateRequestSignal(): base()
        { }
    }
}
