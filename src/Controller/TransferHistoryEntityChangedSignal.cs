/*
 * Strange IoC signal whose listeners receive a TransferHistoryEntityChangedVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferHistoryEntityChangedSignal : Signal<TransferHistoryEntityChangedVo>
    {
        public TransferHistoryEntityChangedSignal()
            : base()
        { }
    }
}
