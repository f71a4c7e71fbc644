/*
 * A StrangeIoC signal whose listeners receive one GlobalOfferEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookGlobalOfferRequestSignal : Signal<GlobalOfferEntity>
    {
    }
}
