/*
 * Strange IoC signal that hands each listener a CardStacksAggregate when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class CardStacksAggregateChangedSignal: Signal<CardStacksAggregate>
    {
        public CardStacksAggregateChangedSignal(): base()
        { }
    }
}
