/*
 * Strange IoC signal carrying a MatchEntityRequestVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchEntityRequestSignal: Signal<MatchEntityRequestVo>
    {
        public MatchEntityRequestSignal(): base()
        { }
    }
}
