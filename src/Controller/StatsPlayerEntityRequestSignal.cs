/*
 * Strange IoC signal that hands each listener a StatsPlayerEntityRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StatsPlayerEntityRequestSignal: Signal<StatsPlayerEntityRequestVo>
    {
        public StatsPlayerEntityRequestSignal(): base()
        { }
    }
}
