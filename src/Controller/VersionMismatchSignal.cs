/*
 * A StrangeIoC signal with no payload; listeners are simply invoked on dispatch.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class VersionMismatchSignal : Signal
    {
    }
}
