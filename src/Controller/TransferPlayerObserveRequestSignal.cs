/*
 * A StrangeIoC signal whose listeners receive one TransferPlayerObserveVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerObserveRequestSignal : Signal<TransferPlayerObserveVo>
    {
    }
}
