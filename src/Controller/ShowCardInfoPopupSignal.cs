/*
 * Strange IoC signal passing a CardEntity and a bool to each listener.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class ShowCardInfoPopupSignal : Signal<CardEntity, bool>
    {
        public ShowCardInfoPopupSignal()
            : base()
        { }
    }
}
