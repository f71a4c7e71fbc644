/*
 * Strange IoC signal that hands each listener a StatsClubRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StatsClubRequestSignal : Signal<StatsClubRequestVo>
    {
        public StatsClubRequestSignal()
            : base()
        { }
    }
}
