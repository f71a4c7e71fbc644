/*
 * Strange IoC signal passing a string array and a bool.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ImageSetRequestSignal: Signal<string[], bool>
    {
        public ImageSetRequestSignal(): base()
        { }
    }
}
