/*
 * A StrangeIoC signal whose listeners receive one SetPlayerNicknameVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPlayerNicknameRequestSignal : Signal<SetPlayerNicknameVo>
    {
    }
}
