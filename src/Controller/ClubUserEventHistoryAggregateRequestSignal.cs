/*
 * Strange IoC signal carrying a single string to each listener when dispatched.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ClubUserEventHistoryAggregateRequestSignal : Signal<string>
    {
        public ClubUserEventHistoryAggregateRequestSignal()
            : base()
        { }
    }
}
