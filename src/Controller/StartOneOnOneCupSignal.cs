/*
 * A StrangeIoC signal whose listeners receive one OneOnOneStartCupVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StartOneOnOneCupSignal : Signal<OneOnOneStartCupVo>
    {
    }
}
