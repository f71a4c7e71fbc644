/*
 * Strange IoC signal carrying a single int to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class CardDeckBoosterAmountChangedSignal: Signal<int>
    {
        public CardDeckBoosterAmountChangedSignal(): base()
        { }
    }
}
