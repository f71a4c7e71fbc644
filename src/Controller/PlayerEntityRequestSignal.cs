/*
 * Strange IoC signal carrying a PlayerEntityRequestVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class PlayerEntityRequestSignal: Signal<PlayerEntityRequestVo>
    {
        public PlayerEntityRequestSignal(): base()
        { }
    }
}
