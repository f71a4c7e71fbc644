/*
 * Strange IoC signal whose listeners receive a TransferWatchlistRequestVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferWatchlistRequestSignal : Signal<TransferWatchlistRequestVo>
    {
        public TransferWatchlistRequestSignal()
            : base()
        { }
    }
}
