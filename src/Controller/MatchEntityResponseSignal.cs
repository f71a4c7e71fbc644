/*
 * Strange IoC signal carrying a MatchEntity to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class MatchEntityResponseSignal: Signal<MatchEntity>
    {
        public MatchEntityResponseSignal(): base()
        { }
    }
}
