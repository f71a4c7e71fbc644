/*
 * A StrangeIoC signal whose listeners receive one int value per dispatch.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class UserEventHistorySelectionChangedSignal : Signal<int>
    {
    }
}
