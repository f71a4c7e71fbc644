/*
 * Strange IoC signal that hands each listener an Entities value when dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class NotificationResponseSignal : Signal<Entities>
    {
        public NotificationResponseSignal()
            : base()
        { }
    }
}
