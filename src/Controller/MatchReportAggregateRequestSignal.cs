/*
 * Strange IoC signal whose listeners receive a MatchReportAggregateRequestVo each time it is
 * dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class MatchReportAggregateRequestSignal : Signal<MatchReportAggregateRequestVo>
    {
        public MatchReportAggregateRequestSignal()
            : base()
        { }
    }
}
