/*
 * A StrangeIoC signal whose listeners receive one BoosterpackOfferEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookBoosterPackOfferRequestSignal : Signal<BoosterpackOfferEntity>
    {
    }
}
