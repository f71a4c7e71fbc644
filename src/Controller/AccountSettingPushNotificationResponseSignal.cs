/*
 * Strange IoC signal whose listeners receive an AccountSettingPushNotificationEntity each time it
 * is dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class AccountSettingPushNotificationResponseSignal : Signal<AccountSettingPushNotificationEntity>
    {
        public AccountSettingPushNotificationResponseSignal()
            : base()
        { }
    }
}
