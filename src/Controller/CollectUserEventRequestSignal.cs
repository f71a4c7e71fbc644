/*
 * A StrangeIoC signal whose listeners receive one ClubUserEventEntity per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class CollectUserEventRequestSignal : Signal<ClubUserEventEntity>
    {
    }
}
