/*
 * Strange IoC signal that hands each listener a BuddylistAggregateVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BuddylistAggregateResponseSignal: Signal<BuddylistAggregateVo>
    {
        public BuddylistAggregateResponseSignal(): base()
        { }
    }
}
