/*
 * A StrangeIoC signal whose listeners receive one UserOfferEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookUserOfferRequestSignal : Signal<UserOfferEntity>
    {
    }
}
