/*
 * Strange IoC signal carrying a LeagueEntityVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LeagueEntityChangedSignal: Signal<LeagueEntityVo>
    {
        public LeagueEntityChangedSignal(): base()
        { }
    }
}
