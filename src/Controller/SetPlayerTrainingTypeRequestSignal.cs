/*
 * A StrangeIoC signal whose listeners receive one SetPlayerTrainingTypeVo per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPlayerTrainingTypeRequestSignal : Signal<SetPlayerTrainingTypeVo>
    {
    }
}
