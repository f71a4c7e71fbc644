/*
 * A StrangeIoC signal whose listeners receive one SaiShopProductEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookStarsOfferRequestSignal : Signal<SaiShopProductEntity>
    {
    }
}
