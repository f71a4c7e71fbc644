/*
 * A StrangeIoC signal whose listeners receive one OneOnOneProcessRequestVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ProcessOneOnOneRequestSignal : Signal<OneOnOneProcessRequestVo>
    {
    }
}
