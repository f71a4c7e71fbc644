/*
 * Strange IoC signal carrying a PlayerEntityVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class PlayerEntityChangedSignal: Signal<PlayerEntityVo>
    {
        public PlayerEntityChangedSignal(): base()
        { }
    }
}
