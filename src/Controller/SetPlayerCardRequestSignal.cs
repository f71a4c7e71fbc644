/*
 * A StrangeIoC signal whose listeners receive one SetPlayerCardVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPlayerCardRequestSignal : Signal<SetPlayerCardVo>
    {
    }
}
