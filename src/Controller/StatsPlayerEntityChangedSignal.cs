/*
 * Strange IoC signal that hands each listener a StatsPlayerEntityChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StatsPlayerEntityChangedSignal: Signal<StatsPlayerEntityChangedVo>
    {
        public StatsPlayerEntityChangedSignal(): base()
        { }
    }
}
