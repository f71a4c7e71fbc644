/*
 * A StrangeIoC signal whose listeners receive one uint value per dispatch.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ActivateGlobalOfferResponseSignal : Signal<uint>
    {
    }
}
