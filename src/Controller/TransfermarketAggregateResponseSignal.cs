/*
 * Strange IoC signal whose listeners receive a TransfermarketAggregateVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransfermarketAggregateResponseSignal: Signal<TransfermarketAggregateVo>
    {
        public TransfermarketAggregateResponseSignal(): base()
        { }
    }
}
