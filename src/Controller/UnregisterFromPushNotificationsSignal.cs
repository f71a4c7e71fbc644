/*
 * Strange IoC signal with no payload; listeners are called with no arguments.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class UnregisterFromPushNotificationsSignal : Signal
    {
        public UnregisterFromPushNotificationsSignal()
            : base()
        { }
    }
}
