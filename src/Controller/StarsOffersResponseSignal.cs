/*
 * A StrangeIoC signal whose listeners receive a list of SaiShopProductEntity items.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class StarsOffersResponseSignal : Signal<List<SaiShopProductEntity>>
    {
    }
}
