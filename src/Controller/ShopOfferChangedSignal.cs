/*
 * A StrangeIoC signal whose listeners receive one Entity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ShopOfferChangedSignal : Signal<Entity>
    {
    }
}
