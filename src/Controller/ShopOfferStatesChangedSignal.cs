/*
 * A StrangeIoC signal whose listeners receive one ShopOfferStatesEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ShopOfferStatesChangedSignal : Signal<ShopOfferStatesEntity>
    {
    }
}
