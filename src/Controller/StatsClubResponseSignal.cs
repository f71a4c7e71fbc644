/*
 * Strange IoC signal passing a string and a StatsClubVo to each listener.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StatsClubResponseSignal : Signal<string, StatsClubVo>
    {
        public StatsClubResponseSignal()
            : base()
        { }
    }
}
