/*
 * A StrangeIoC signal passing a string and a PushNotificationFilterVo together.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SetPushNotificationSettingRequestSignal : Signal<string, PushNotificationFilterVo>
    {
    }
}
