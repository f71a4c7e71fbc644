/*
 * Strange IoC signal passing an ASObject array and a BoosterPack array to each listener.
 */
using strange.extensions.signal.impl;
using FluorineFx;
using ELVABEX.MVCS.View.Elements;

namespace ELVABEX.MVCS.Controller
{
    public class ShowUnpackAnimationSignal : Signal<ASObject[], BoosterPack[]>
    {
        public ShowUnpackAnimationSignal()
            : base()
        { }
    }
}
