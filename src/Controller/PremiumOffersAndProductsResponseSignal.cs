using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using VoxelBusters.NativePlugins;

namespace ELVABEX.MVCS.Controller
{
    // Used internally for creating completely new premium entities consisting offer and product
    public class PremiumOffersAndProductsResponseSignal : Signal<List<PremiumOfferEntity>, BillingProduct[]> // offers, products
    {
    }
}
