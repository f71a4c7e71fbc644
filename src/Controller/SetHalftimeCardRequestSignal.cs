/*
 * A StrangeIoC signal whose listeners receive one SetHalftimeCardVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetHalftimeCardRequestSignal : Signal<SetHalftimeCardVo>
    {
    }
}
