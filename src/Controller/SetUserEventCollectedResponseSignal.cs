/*
 * A StrangeIoC signal with no payload; listeners are simply invoked on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetUserEventCollectedResponseSignal : Signal
    {
    }
}
