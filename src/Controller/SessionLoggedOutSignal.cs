/*
 * Strange IoC signal carrying a single bool to each listener.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SessionLoggedOutSignal: Signal<bool>
    {
        public SessionLoggedOutSignal(): base()
        { }
    }
}
