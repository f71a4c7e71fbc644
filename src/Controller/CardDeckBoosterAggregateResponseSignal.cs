/*
 * Strange IoC signal whose listeners receive a List of CardDeckBoosterEntity objects on dispatch.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class CardDeckBoosterAggregateResponseSignal: Signal<List<CardDeckBoosterEntity>>
    {
        public CardDeckBoosterAggregateResponseSignal(): base()
        { }
    }
}
