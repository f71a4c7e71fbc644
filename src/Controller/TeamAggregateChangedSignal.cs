/*
 * Strange IoC signal carrying a TeamAggregateVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class TeamAggregateChangedSignal: Signal<TeamAggregateVo>
    {
        public TeamAggregateChangedSignal(): base()
        { }
    }
}
