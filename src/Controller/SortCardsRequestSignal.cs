/*
 * Strange IoC signal carrying an ASObject array to every listener on dispatch.
 */
using strange.extensions.signal.impl;
using FluorineFx;

namespace ELVABEX.MVCS.Controller
{
    public class SortCardsRequestSignal : Signal<ASObject[]>
    {
        public SortCardsRequestSignal()
            : base()
        { }
    }
}
