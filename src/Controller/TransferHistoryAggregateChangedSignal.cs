/*
 * Strange IoC signal whose listeners receive a TransferHistoryAggregateChangedVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferHistoryAggregateChangedSignal : Signal<TransferHistoryAggregateChangedVo>
    {
        public TransferHistoryAggregateChangedSignal()
            : base()
        { }
    }
}
