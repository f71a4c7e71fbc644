/*
 * Strange IoC signal with no payload; dispatching it calls each listener without arguments.
 */
using strange.extensions.signal.impl;
using strange.extensions.signal.api;

namespace ELVABEX.MVCS.Controller
{
    public class CardDeckBoosterAggregateRequestSignal : Signal
    {
        public CardDeckBoosterAggregateRequestSignal()
            : base()
        { }
    }
}
