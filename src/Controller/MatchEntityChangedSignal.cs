/*
 * Strange IoC signal carrying a MatchEntityChangedVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchEntityChangedSignal: Signal<MatchEntityChangedVo>
    {
        public MatchEntityChangedSignal(): base()
        { }
    }
}
