/*
 * A StrangeIoC signal whose listeners receive one bool value per dispatch.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPushNotificationSettingResponseSignal : Signal<bool>
    {
    }
}
