/*
 * Strange IoC signal whose listeners receive a TransferHistoryAggregateRequestVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferHistoryAggregateRequestSignal : Signal<TransferHistoryAggregateRequestVo>
    {
        public TransferHistoryAggregateRequestSignal()
            : base()
        { }
    }
}
