/*
 * Strange IoC signal whose listeners receive a TransferPlayerEntityChangedVo each time it is
 * dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerEntityChangedSignal : Signal<TransferPlayerEntityChangedVo>
    {
        public TransferPlayerEntityChangedSignal()
            : base()
        { }
    }
}
