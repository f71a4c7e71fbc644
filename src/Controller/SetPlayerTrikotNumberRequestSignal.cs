/*
 * A StrangeIoC signal whose listeners receive one SetPlayerTrikotNumVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPlayerTrikotNumberRequestSignal : Signal<SetPlayerTrikotNumVo>
    {
    }
}
