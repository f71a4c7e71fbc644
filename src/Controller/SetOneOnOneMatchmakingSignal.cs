/*
 * A StrangeIoC signal whose listeners receive one OneOnOneMatchmakingRequestVO per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetOneOnOneMatchmakingSignal : Signal<OneOnOneMatchmakingRequestVO>
    {
    }
}
