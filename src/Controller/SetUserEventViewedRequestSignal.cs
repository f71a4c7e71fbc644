/*
 * A StrangeIoC signal passing a ClubUserEventEntity and a bool together.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetUserEventViewedRequestSignal : Signal<ClubUserEventEntity, bool> // userEvent, read
    {
    }
}
