/*
 * A StrangeIoC signal whose listeners receive one TransferPlayerBidVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerBidRequestSignal : Signal<TransferPlayerBidVo>
    {
    }
}
