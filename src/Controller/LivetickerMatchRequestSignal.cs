/*
 * Strange IoC signal carrying a single string to each listener.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerMatchRequestSignal: Signal<string>
    {
        public LivetickerMatchRequestSignal(): base()
        { }
    }
}
