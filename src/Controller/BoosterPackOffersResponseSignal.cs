/*
 * A StrangeIoC signal whose listeners receive a list of BoosterpackOfferEntity items per dispatch.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BoosterPackOffersResponseSignal : Signal<List<BoosterpackOfferEntity>>
    {
    }
}
