/*
 * A StrangeIoC signal whose listeners receive one SellPlayerVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SellPlayerRequestSignal : Signal<SellPlayerVo>
    {
    }
}
