/*
 * A StrangeIoC signal passing a MatchEntity and a FormationEntity together.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetHalftimeCardResponseSignal : Signal<MatchEntity, FormationEntity>
    {
    }
}
