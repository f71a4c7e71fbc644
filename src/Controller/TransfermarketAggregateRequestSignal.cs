/*
 * Strange IoC signal whose listeners receive a TransfermarketAggregateRequestVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransfermarketAggregateRequestSignal: Signal<TransfermarketAggregateRequestVo>
    {
        public TransfermarketAggregateRequestSignal(): base()
        { }
    }
}
