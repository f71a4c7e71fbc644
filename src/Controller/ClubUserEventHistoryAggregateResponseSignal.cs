/*
 * Strange IoC signal whose listeners receive a List of ClubUserEventEntity objects each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class ClubUserEventHistoryAggregateResponseSignal: Signal<List<ClubUserEventEntity>>
    {
        public ClubUserEventHistoryAggregateResponseSignal(): base()
        { }
    }
}
