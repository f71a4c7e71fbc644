/*
 * Strange IoC signal passing a string and a bool to listeners.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ImageRequestSignal: Signal<string, bool>
    {
        public ImageRequestSignal(): base()
        { }
    }
}
