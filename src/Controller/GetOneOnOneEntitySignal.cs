/*
 * A StrangeIoC signal whose listeners receive one OneOnOneEntityRequestVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class GetOneOnOneEntitySignal : Signal<OneOnOneEntityRequestVo>
    {
    }
}
