/*
 * A StrangeIoC signal whose listeners receive one SetPlayerContractVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPlayerContractRequestSignal : Signal<SetPlayerContractVo>
    {
    }
}
