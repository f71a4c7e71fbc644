/*
 * A StrangeIoC signal whose listeners receive one SetFormationVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetFormationRequestSignal : Signal<SetFormationVo>
    {
    }
}
