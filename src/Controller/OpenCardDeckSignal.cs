/*
 * Strange IoC signal carrying an OpenCardDeckVo to every listener on dispatch.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class OpenCardDeckSignal : Signal<OpenCardDeckVo>
    {
        public OpenCardDeckSignal()
            : base()
        { }
    }
}
