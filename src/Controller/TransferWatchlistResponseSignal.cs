/*
 * Strange IoC signal whose listeners receive a TransferWatchlistChangedVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferWatchlistResponseSignal : Signal<TransferWatchlistChangedVo>
    {
        public TransferWatchlistResponseSignal()
            : base()
        { }
    }
}
