/*
 * Fetches the account's push notification settings through GetData with the
 * "accountSettingPushNotification" context. It dispatches the first entity on the response signal,
 * or null when none came back.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;

    public class DeliverAccountSettingPushNotificationCommand : RemoteCommand
    {
        private const string RequestContext = "accountSettingPushNotification";

        [Inject]
        public AccountSettingPushNotificationResponseSignal SettingPushNotificationResponseSignal { get; set; }

        public DeliverAccountSettingPushNotificationCommand()
        {
        }

        public override void Execute()
        {
            // The exclusive key is a different literal from RequestContext, so EndExclusive in
            // OnResponse must use this same string.
            if (StartExclusive(this, "getData_accountSettingPushNotification"))
            {
                this.Service.GetData(RequestContext, null, OnResponse);
            }
        }

        public void OnResponse(EntitiesResponseVo vo)
        {
            AccountSettingPushNotificationEntity entity = null;

            if (vo.Entities.Count > 0)
            {
                // Only the first entity is used, and it must be of type
                // "account_setting_pushnotification".
                Precondition.Check(vo.Entities[0].Type == "account_setting_pushnotification");
                entity = new AccountSettingPushNotificationEntity(vo.Entities[0]);
            }

            this.SettingPushNotificationResponseSignal.Dispatch(entity);
            EndExclusive(this, "getData_accountSettingPushNotification");
        }
    } // class
} // namespace
