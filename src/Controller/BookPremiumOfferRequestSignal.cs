/*
 * A StrangeIoC signal whose listeners receive one PremiumOfferEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookPremiumOfferRequestSignal : Signal<PremiumOfferEntity>
    {
    }
}
