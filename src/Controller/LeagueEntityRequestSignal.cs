/*
 * Strange IoC signal carrying a LeagueEntityRequestVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LeagueEntityRequestSignal: Signal<LeagueEntityRequestVo>
    {
        public LeagueEntityRequestSignal(): base()
        { }
    }
}
