/*
 * Strange IoC signal carrying a TeamAggregateVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TeamAggregateResponseSignal: Signal<TeamAggregateVo>
    {
        public TeamAggregateResponseSignal(): base()
        { }
    }
}
