/*
 * Strange IoC signal passing a string, a TimeSpan and a float.
 */
using strange.extensions.signal.impl;
using System;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerCountdownSignal: Signal<string, TimeSpan, float>
    {
        public LivetickerCountdownSignal(): base()
        { }
    }
}
