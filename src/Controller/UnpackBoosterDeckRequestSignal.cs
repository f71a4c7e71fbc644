/*
 * Strange IoC signal passing a string and a BoosterPack array to each listener.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.View.Elements;

namespace ELVABEX.MVCS.Controller
{
    public class UnpackBoosterDeckRequestSignal : Signal<string, BoosterPack[]>
    {
        public UnpackBoosterDeckRequestSignal()
            : base()
        { }
    }
}
