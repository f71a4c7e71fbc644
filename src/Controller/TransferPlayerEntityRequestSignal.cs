/*
 * Strange IoC signal whose listeners receive a TransferPlayerEntityRequestVo each time it is
 * dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerEntityRequestSignal : Signal<TransferPlayerEntityRequestVo>
    {
        public TransferPlayerEntityRequestSignal()
            : base()
        { }
    }
}
