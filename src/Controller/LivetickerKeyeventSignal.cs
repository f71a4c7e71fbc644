/*
 * Strange IoC signal passing a string and a LivetickerKeyevent to each listener.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerKeyeventSignal: Signal<string, LivetickerKeyevent>
    {
        public LivetickerKeyeventSignal(): base()
        { }
    }
}
