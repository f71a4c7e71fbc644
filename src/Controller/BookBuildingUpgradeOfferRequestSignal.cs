/*
 * A StrangeIoC signal whose listeners receive one UpgradeOfferEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class BookBuildingUpgradeOfferRequestSignal : Signal<UpgradeOfferEntity>
    {
    }
}
