/*
 * Strange IoC signal passing a string, TimeSpan, int and float.
 */
using strange.extensions.signal.impl;
using System;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerPlaytimeSignal: Signal<string, TimeSpan, int, float>
    {
        public LivetickerPlaytimeSignal(): base()
        { }
    }
}
