/*
 * Strange IoC signal carrying a CardEntity to every listener on dispatch.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class SelectedCardSignal : Signal<CardEntity>
    {
        public SelectedCardSignal()
            : base()
        { }
    }
}
