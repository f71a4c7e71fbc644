/*
 * A StrangeIoC signal whose listeners receive one FormationEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetFormationResponseSignal : Signal<FormationEntity>
    {
    }
}
