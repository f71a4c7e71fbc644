/*
 * Strange IoC signal passing a string and a LivetickerState together.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerStateSignal: Signal<string, LivetickerState>
    {
        public LivetickerStateSignal(): base()
        { }
    }
}
