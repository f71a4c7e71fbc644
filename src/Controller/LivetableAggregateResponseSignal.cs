/*
 * Strange IoC signal that hands each listener a LivetableAggregateVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetableAggregateResponseSignal: Signal<LivetableAggregateVo>
    {
        public LivetableAggregateResponseSignal(): base()
        { }
    }
}
