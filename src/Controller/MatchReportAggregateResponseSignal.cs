/*
 * Strange IoC signal that hands each listener a MatchReportAggregateVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchReportAggregateResponseSignal: Signal<MatchReportAggregateVo>
    {
        public MatchReportAggregateResponseSignal(): base()
        { }
    }
}
